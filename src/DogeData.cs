/// <summary>
/// A DogeTable row. Next is "None" for the last pet of a stage; ShopUnlock is the best pet that
/// puts this one on sale, or "Nope" if it is never sold.
/// </summary>
public struct DogeData
{
    public int Level;
    public int Type;
    public long BaseCost;
    public long ProfitPerUnit;
    public long Exp;
    public string ShopUnlock;
    public int ShareBackground;
    public string Next;
}
