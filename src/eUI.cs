/// <summary>
/// Each popup and tip, tied by aUIAttribute to its GUIBase class. None has no attribute, so
/// GetClassType gives null for it; the lookup goes by the value's name.
/// </summary>
public enum eUI
{
    None,
    [aUI(typeof(PopupAlbum))] PopupAlbum,
    [aUI(typeof(PopupIAP))] PopupIAP,
    [aUI(typeof(PopupNoSpace))] PopupNoSpace,
    [aUI(typeof(PopupOption))] PopupOption,
    [aUI(typeof(PopupQuit))] PopupQuit,
    [aUI(typeof(PopupRate))] PopupRate,
    [aUI(typeof(PopupShare))] PopupShare,
    [aUI(typeof(PopupShop))] PopupShop,
    [aUI(typeof(PopupSpeedUp))] PopupSpeedUp,
    [aUI(typeof(TipsAdsUpgrade))] TipsAdsUpgrade,
    [aUI(typeof(TipsLevelUp))] TipsLevelUp,
    [aUI(typeof(TipsNewDoge))] TipsNewDoge,
    [aUI(typeof(TipsNewStage))] TipsNewStage,
    [aUI(typeof(TipsOffline))] TipsOffline
}
