/// <summary>
/// Text languages, one LocalizationData field each; LocalizationTable falls back to EN.
/// </summary>
public enum Language
{
    EN,
    ZH_TW,
    ZH_CH,
    JP
}
