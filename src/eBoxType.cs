/// <summary>
/// Box kinds; as plain enum values Blue is 0 and Orange 1.
/// </summary>
public enum eBoxType
{
    Blue,
    Orange
}
