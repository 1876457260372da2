/// <summary>
/// A CloneTable row: the levels a timed spawn may have.
/// </summary>
public struct CloneData
{
    public int Min;
    public int Max;
}
