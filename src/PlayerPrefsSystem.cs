/*
 * Wraps player settings and purchase flags in Unity PlayerPrefs, and keeps a few static flags that
 * last only for the current run. Each bool property stores 1 or 0 under a key equal to its own
 * name. It reads any nonzero value as true, and false when the key is missing. DeleteAll removes
 * the key of every property here and sets IsDelete, which also stops PlayerDataSystem.Save from
 * writing the save file for the rest of the session.
 */
using System;
using UnityEngine;

public class PlayerPrefsSystem
{
    /// <summary>
    /// These static flags are not stored in PlayerPrefs and start false on each launch.
    /// PlayerDataSystem sets IsDelete when it deletes and IsNewData when it creates fresh data.
    /// </summary>
    public static bool IsLoaded = false;
    public static bool IsDelete = false;
    public static bool IsChangeStage = false;
    public static bool IsNewData = false;

    /// <summary>
    /// Deletes keys one by one instead of calling PlayerPrefs.DeleteAll, so any key not listed here
    /// survives.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteKey("IsSetLanguage");
        PlayerPrefs.DeleteKey("NowLanguage");
        PlayerPrefs.DeleteKey("IsMuteBGM");
        PlayerPrefs.DeleteKey("IsMuteSound");
        PlayerPrefs.DeleteKey("IsNoVideoAd");
        PlayerPrefs.DeleteKey("Is2TimesProfit");
        PlayerPrefs.DeleteKey("Is4TimesProfit");
        PlayerPrefs.DeleteKey("Is8TimesProfit");
        PlayerPrefs.DeleteKey("Is2TimesProfit_S2");
        PlayerPrefs.DeleteKey("Is4TimesProfit_S2");
        PlayerPrefs.DeleteKey("Is8TimesProfit_S2");
        PlayerPrefs.DeleteKey("IsRate");
        PlayerPrefs.DeleteKey("OfflineSaveMin");
        PlayerPrefs.DeleteKey("HadDragTutorial");
        PlayerPrefs.DeleteKey("GoToStage");

        IsDelete = true;
        Debug.Log("Delete PlayerPrefs");
    }

    public static bool IsSetLanguage
    {
        set
        {
            PlayerPrefs.SetInt("IsSetLanguage", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("IsSetLanguage", 0) == 0 ? false : true;
        }
    }

    public static Language NowLanguage
    {
        set
        {
            // Stored as the enum member's name, such as "EN", not as its number.
            PlayerPrefs.SetString("NowLanguage", value.ToString());
        }
        get
        {
            // A missing key defaults to EN. A stored string that names no Language member makes
            // Enum.Parse throw ArgumentException.
            return (Language)Enum.Parse(typeof(Language), PlayerPrefs.GetString("NowLanguage", Language.EN.ToString()));
        }
    }

    public static bool IsMuteBGM
    {
        set
        {
            PlayerPrefs.SetInt("IsMuteBGM", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("IsMuteBGM", 0) == 0 ? false : true;
        }
    }

    public static bool IsMuteSound
    {
        set
        {
            PlayerPrefs.SetInt("IsMuteSound", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("IsMuteSound", 0) == 0 ? false : true;
        }
    }

    public static bool IsRate
    {
        set
        {
            PlayerPrefs.SetInt("IsRate", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("IsRate", 0) == 0 ? false : true;
        }
    }

    public static bool IsNoVideoAd
    {
        set
        {
            PlayerPrefs.SetInt("IsNoVideoAd", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("IsNoVideoAd", 0) == 0 ? false : true;
        }
    }

    /// <summary>
    /// The three _S2 properties further down use separate keys, so each one is set and cleared
    /// independently of its counterpart here.
    /// </summary>
    public static bool Is2TimesProfit
    {
        set
        {
            PlayerPrefs.SetInt("Is2TimesProfit", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is2TimesProfit", 0) == 0 ? false : true;
        }
    }

    public static bool Is4TimesProfit
    {
        set
        {
            PlayerPrefs.SetInt("Is4TimesProfit", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is4TimesProfit", 0) == 0 ? false : true;
        }
    }

    public static bool Is8TimesProfit
    {
        set
        {
            PlayerPrefs.SetInt("Is8TimesProfit", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is8TimesProfit", 0) == 0 ? false : true;
        }
    }

    public static bool Is2TimesProfit_S2
    {
        set
        {
            PlayerPrefs.SetInt("Is2TimesProfit_S2", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is2TimesProfit_S2", 0) == 0 ? false : true;
        }
    }

    public static bool Is4TimesProfit_S2
    {
        set
        {
            PlayerPrefs.SetInt("Is4TimesProfit_S2", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is4TimesProfit_S2", 0) == 0 ? false : true;
        }
    }

    public static bool Is8TimesProfit_S2
    {
        set
        {
            PlayerPrefs.SetInt("Is8TimesProfit_S2", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("Is8TimesProfit_S2", 0) == 0 ? false : true;
        }
    }

    public static int OfflineSaveMin
    {
        set
        {
            PlayerPrefs.SetInt("OfflineSaveMin", value);
        }
        get
        {
            // Defaults to 0 when never set.
            return PlayerPrefs.GetInt("OfflineSaveMin", 0);
        }
    }

    public static bool HadDragTutorial
    {
        set
        {
            PlayerPrefs.SetInt("HadDragTutorial", value ? 1 : 0);
        }
        get
        {
            return PlayerPrefs.GetInt("HadDragTutorial", 0) == 0 ? false : true;
        }
    }

    public static int GoToStage
    {
        set
        {
            PlayerPrefs.SetInt("GoToStage", value);
        }
        get
        {
            // Defaults to 1 when never set, matching the 1-based stage numbers that
            // PlayerDataSystem derives from scene build indexes.
            return PlayerPrefs.GetInt("GoToStage", 1);
        }
    }
}
