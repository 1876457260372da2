/// <summary>
/// Experience each player level needs, keyed by the level as text ("1" to "99").
/// </summary>
public class ExpTable : TableBase<ExpData>
{
    public long Exp(string level)
    {
        return TableData[level].Exp;
    }
}
