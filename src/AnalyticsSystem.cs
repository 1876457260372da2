/*
 * Sends Unity Analytics custom events for tutorial progress, level milestones, ad-based feature
 * use and rating prompts. Each public method calls Init first, which sets the analytics user ID to
 * the device identifier once per run. The level-based methods sort levels into bands: low levels
 * share one event name per stage, and higher levels get names that include the level, so early
 * play produces few distinct names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// Every member except the empty public constructor is static.
/// </summary>
public class AnalyticsSystem {
    public AnalyticsSystem() {
    }

    /// <summary>
    /// Static flag, so SetUserId runs only on the first event of a run.
    /// </summary>
    private static bool IsInit = false;
    private static void Init() {
        if (!IsInit) {
            Analytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
            IsInit = true;
        }
    }

    /// <summary>
    /// Each listed step maps to "FinishStep_" plus the step's enum name, so s3_Fuse gives
    /// FinishStep_s3_Fuse.
    /// </summary>
    public static void FinishStep(eToturialStep step) {
        Init();
        string stepString = string.Empty;
        switch (step) {
            case eToturialStep.s1_Buy_1stDog: stepString = "FinishStep_s1_Buy_1stDog"; break;
            case eToturialStep.s2_Buy_2ndDog: stepString = "FinishStep_s2_Buy_2ndDog"; break;
            case eToturialStep.s3_Fuse: stepString = "FinishStep_s3_Fuse"; break;
            case eToturialStep.s4_DragDogToRace: stepString = "FinishStep_s4_DragDogToRace"; break;
            case eToturialStep.s5_WaitToGetMoney: stepString = "FinishStep_s5_WaitToGetMoney"; break;
            case eToturialStep.s6_RecallDog: stepString = "FinishStep_s6_RecallDog"; break;
            case eToturialStep.s7_NewBox: stepString = "FinishStep_s7_NewBox"; break;
            case eToturialStep.s8_BoxClick: stepString = "FinishStep_s8_BoxClick"; break;
            case eToturialStep.s9_Fuse: stepString = "FinishStep_s9_Fuse"; break;
            case eToturialStep.s10_DragDogToRace: stepString = "FinishStep_s10_DragDogToRace"; break;
            case eToturialStep.Finish_One_Stage: stepString = "FinishStep_Finish_One_Stage"; break;
            case eToturialStep.s12_OpenShop: stepString = "FinishStep_s12_OpenShop"; break;
            case eToturialStep.s13_RatePopup: stepString = "FinishStep_s13_RatePopup"; break;
            case eToturialStep.s14_OpenStage2: stepString = "FinishStep_s14_OpenStage2"; break;
            case eToturialStep.Finish_All: stepString = "FinishStep_Finish_All"; break;
        }
        Analytics.CustomEvent(stepString);
    }

    /// <summary>
    /// Reads the dog's level from DogeTable. A level 7 dog on stage 2 sends MaxDoge_Stage2 with the
    /// dog ID, while a level 15 dog sends MaxDoge15_Stage2 with the player level instead.
    /// </summary>
    public static void MaxDoge(string dogeID) {
        Init();
        int level = TableStation.Load<DogeTable>().Level(dogeID);
        string stage = "_Stage" + GameSystem.Instance.NowStage.ToString();
        if (level <= 10) {
            string maxDoge = "MaxDoge" + stage;
            Analytics.CustomEvent(maxDoge, new Dictionary<string, object> {
                { "DogeID", dogeID}
            });
        } else if (level >= 11) {
            string maxDoge = "MaxDoge" + level.ToString() + stage;
            Analytics.CustomEvent(maxDoge, new Dictionary<string, object> {
                { "PlayerLevel", Singleton<PlayerDataSystem>.Instance.GetLevel()}
            });
        }
    }

    /// <summary>
    /// There are three bands on stage 1. Level 5 sends LevelUp_Stage1 with the level, level 25
    /// sends LevelUp25_Stage1 with the player's max dog ID, and level 50 sends LevelUpMore40_Stage1
    /// with the level. Zero and negative levels fall in the first band.
    /// </summary>
    public static void LevelUp(int level) {
        Init();
        string stage = "_Stage" + GameSystem.Instance.NowStage.ToString();
        if (level <= 10) {
            string levelUp = "LevelUp" + stage;
            Analytics.CustomEvent(levelUp, new Dictionary<string, object> {
                { "Level", level}
            });
        } else if (level >= 11 && level <= 40) {
            string levelUp = "LevelUp" + level.ToString() + stage;
            Analytics.CustomEvent(levelUp, new Dictionary<string, object> {
                { "MaxDoge", Singleton<PlayerDataSystem>.Instance.GetMaxDogeID() }
            });
        } else if (level >= 41) {
            string levelUp = "LevelUpMore40" + stage;
            Analytics.CustomEvent(levelUp, new Dictionary<string, object> {
                { "Level", level}
            });
        }
    }

    /// <summary>
    /// The paired Use and FinishUse methods send events with matching names, so their counts can be
    /// compared. When each fires depends on the callers.
    /// </summary>
    public static void UseSpeedUp() {
        Init();
        Analytics.CustomEvent("UseSpeedUp");
    }
    public static void FinishUseSpeedUp() {
        Init();
        Analytics.CustomEvent("FinishUseSpeedUp");
    }

    public static void UseOfflineDouble() {
        Init();
        Analytics.CustomEvent("UseOfflineDouble");
    }
    public static void FinishUseOfflineDouble() {
        Init();
        Analytics.CustomEvent("FinishUseOfflineDouble");
    }

    /// <summary>
    /// The 20Per, Free and AdsUpgrade pairs each attach one ID parameter: the dog ID, or for
    /// AdsUpgrade the ID before the upgrade.
    /// </summary>
    public static void Use20Per(string dogeID) {
        Init();
        Analytics.CustomEvent("Use20Per", new Dictionary<string, object> {
            { "DogeID", dogeID}
        });
    }
    public static void FinishUse20Per(string dogeID) {
        Init();
        Analytics.CustomEvent("FinishUse20Per", new Dictionary<string, object> {
            { "DogeID", dogeID}
        });
    }

    public static void UseFree(string dogeID) {
        Init();
        Analytics.CustomEvent("UseFree", new Dictionary<string, object> {
            { "DogeID", dogeID}
        });
    }
    public static void FinishUseFree(string dogeID) {
        Init();
        Analytics.CustomEvent("FinishUseFree", new Dictionary<string, object> {
            { "DogeID", dogeID}
        });
    }

    public static void UseAdsUpgrade(string beforeUpgradeID) {
        Init();
        Analytics.CustomEvent("UseAdsUpgrade", new Dictionary<string, object> {
            { "BeforeUpgradeID", beforeUpgradeID}
        });
    }
    public static void FinishUseAdsUpgrade(string beforeUpgradeID) {
        Init();
        Analytics.CustomEvent("FinishUseAdsUpgrade", new Dictionary<string, object> {
            { "BeforeUpgradeID", beforeUpgradeID}
        });
    }

    /// <summary>
    /// Rate1 to Rate3 differ only in event name, and each sends isRate as the IsRate parameter.
    /// </summary>
    public static void Rate1(bool isRate) {
        Init();
        Analytics.CustomEvent("Rate1", new Dictionary<string, object> {
            { "IsRate", isRate}
        });
    }
    public static void Rate2(bool isRate) {
        Init();
        Analytics.CustomEvent("Rate2", new Dictionary<string, object> {
            { "IsRate", isRate}
        });
    }
    public static void Rate3(bool isRate) {
        Init();
        Analytics.CustomEvent("Rate3", new Dictionary<string, object> {
            { "IsRate", isRate}
        });
    }
}
