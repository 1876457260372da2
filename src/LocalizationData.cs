/// <summary>
/// A LocalizationTable row: one text per Language.
/// </summary>
public struct LocalizationData
{
    public string EN;
    public string ZH_TW;
    public string ZH_CH;
    public string JP;
}
