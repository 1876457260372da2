/// <summary>
/// Scenes gives every value, None included, a blank music clip.
/// </summary>
public enum BGMName
{
    None,
    Stage1,
    Stage2,
    SpeedUp1,
    SpeedUp2
}
