/// <summary>
/// Texts by key in the language of PlayerPrefsSystem.NowLanguage.
/// </summary>
public class LocalizationTable : TableBase<LocalizationData>
{
    public string LocalizationText(string key)
    {
        LocalizationData data = TableData[key];
        switch (PlayerPrefsSystem.NowLanguage)
        {
            case Language.ZH_TW: return data.ZH_TW;
            case Language.ZH_CH: return data.ZH_CH;
            case Language.JP: return data.JP;
            default: return data.EN;
        }
    }
}
