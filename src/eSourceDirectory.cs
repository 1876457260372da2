/// <summary>
/// Folders under Resources that ResourceStation loads from.
/// </summary>
public enum eSourceDirectory
{
    Doge,
    DogeSprite,
    Box,
    Share
}
