/// <summary>
/// An ExpTable row: the experience that one player level needs.
/// </summary>
public struct ExpData
{
    public long Exp;
}
