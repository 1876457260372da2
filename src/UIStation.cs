/*
 * Keeps one static registry of UI screens keyed by eUI and answers which popups and tips are open.
 * Add files each GUIBase under the eUI value whose attribute class type equals the object's
 * runtime type. Canvas<T> finds an instance the same way from T, so any code can look screens up
 * without an instance. IsOpen, HaveTipsShow and DoPopupOrTipsEscapeDo call Canvas<T> and use the
 * result directly, so every screen they name must be registered before they run.
 */
using System;
using System.Collections.Generic;

public class UIStation : SingletonMono<UIStation>
{
    /// <summary>
    /// 新的UI類別
    /// </summary>
    /// <param name="ui"></param>
    public void Add(GUIBase ui)
    {
        eUI uiclasstype = GetUIClassType(ui.GetType());

        // The first instance for a key stays, and a later one replaces it only once the stored
        // entry compares equal to null. Types with no eUI match all land under eUI.None, so only
        // the first of them is kept.
        if (!collection.ContainsKey(uiclasstype))
        {
            collection.Add(uiclasstype, ui);
        }
        else
        {
            if (collection[uiclasstype] == null)
            {
                collection[uiclasstype] = ui;
            }
        }
    }

    /// <summary>
    /// Use Define
    /// </summary>
    public static T Canvas<T>() where T : GUIBase
    {
        Type sourceType = typeof(T);
        eUI uiType = GetUIClassType(sourceType);
        GUIBase uibase = null;

        // Returns null when nothing is registered for T. It also returns null when T has no eUI
        // match and the entry under eUI.None is of another type.
        if (collection.ContainsKey(uiType))
        {
            uibase = collection[uiType];
        }

        return uibase as T;
    }

    private static eUI GetUIClassType(Type sourceType)
    {
        // Scans every eUI value on each call and returns the first whose class type matches
        // exactly, so subclasses of a mapped type are not matched and fall to None.
        Array uiArray = Enum.GetValues(typeof(eUI));
        foreach (eUI ui in uiArray)
        {
            if (aUIAttribute.GetClassType(ui) == sourceType)
            {
                return ui;
            }
        }

        return eUI.None;
    }

    /// <summary>
    /// Checks eight popups and then five tips, and any open one makes the result true.
    /// </summary>
    public bool IsOpen()
    {
        //Popup
        if (Canvas<PopupIAP>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupShop>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupAlbum>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupShare>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupOption>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupQuit>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupRate>().IsOpen)
        {
            return true;
        }

        if (Canvas<PopupNoSpace>().IsOpen)
        {
            return true;
        }

        //tips
        if (Canvas<TipsLevelUp>().IsOpen)
        {
            return true;
        }

        if (Canvas<TipsOffline>().IsOpen)
        {
            return true;
        }

        if (Canvas<TipsAdsUpgrade>().IsOpen)
        {
            return true;
        }

        if (Canvas<TipsNewDoge>().IsOpen)
        {
            return true;
        }

        if (Canvas<TipsNewStage>().IsOpen)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles one open screen per call in fixed priority: the IAP popup first, then TipsNewStage,
    /// the other tips, then the remaining popups with PopupQuit last. With nothing open the call
    /// opens PopupQuit, so a back press on a clear screen asks to quit.
    /// </summary>
    public void DoPopupOrTipsEscapeDo()
    {
        //popup
        if (Canvas<PopupIAP>().IsOpen)
        {
            Canvas<PopupIAP>().EscapeDo();
            return;
        }

        //tipsitem
        if (Canvas<TipsNewStage>().IsOpen)
        {
            Canvas<TipsNewStage>().EscapeDo();
            return;
        }

        //tips
        if (Canvas<TipsLevelUp>().IsOpen)
        {
            Canvas<TipsLevelUp>().EscapeDo();
            return;
        }

        if (Canvas<TipsOffline>().IsOpen)
        {
            Canvas<TipsOffline>().EscapeDo();
            return;
        }

        if (Canvas<TipsAdsUpgrade>().IsOpen)
        {
            Canvas<TipsAdsUpgrade>().EscapeDo();
            return;
        }

        if (Canvas<TipsNewDoge>().IsOpen)
        {
            Canvas<TipsNewDoge>().EscapeDo();
            return;
        }

        //popup
        if (Canvas<PopupRate>().IsOpen)
        {
            Canvas<PopupRate>().EscapeDo();
            return;
        }

        if (Canvas<PopupNoSpace>().IsOpen)
        {
            Canvas<PopupNoSpace>().EscapeDo();
            return;
        }

        if (Canvas<PopupShare>().IsOpen)
        {
            Canvas<PopupShare>().EscapeDo();
            return;
        }

        if (Canvas<PopupShop>().IsOpen)
        {
            Canvas<PopupShop>().EscapeDo();
            return;
        }

        if (Canvas<PopupAlbum>().IsOpen)
        {
            Canvas<PopupAlbum>().EscapeDo();
            return;
        }

        if (Canvas<PopupOption>().IsOpen)
        {
            Canvas<PopupOption>().EscapeDo();
            return;
        }

        if (Canvas<PopupQuit>().IsOpen)
        {
            Canvas<PopupQuit>().EscapeDo();
            return;
        }

        Canvas<PopupQuit>().Show();
    }

    /// <summary>
    /// Covers only the five tips, not the popups checked by IsOpen.
    /// </summary>
    public bool HaveTipsShow()
    {
        if (Canvas<TipsAdsUpgrade>().IsOpen)
        {
            return true;
        }
        if (Canvas<TipsLevelUp>().IsOpen)
        {
            return true;
        }
        if (Canvas<TipsNewDoge>().IsOpen)
        {
            return true;
        }
        if (Canvas<TipsOffline>().IsOpen)
        {
            return true;
        }
        if (Canvas<TipsNewStage>().IsOpen)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 全部的ui集合
    /// </summary>
    private static Dictionary<eUI, GUIBase> collection = new Dictionary<eUI, GUIBase>();

}
