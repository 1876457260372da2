/*
 * Runs the startup sequence: DPI data, a 60 fps target, Facebook init when needed, language
 * choice, player data load, then a switch to the saved stage scene. A one-frame yield follows each
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class AwakeSystem : MonoBehaviour {
    private IEnumerator Start() {

        DpiData.SetDPI();
        yield return null;

        Application.targetFrameRate = 60;
        yield return null;

        if (!FB.IsInitialized) {
            FB.Init();
        }
        yield return null;

        CheckLanguage();
        yield return null;

        Singleton<PlayerDataSystem>.Instance.Load();
        yield return null;

        // Set only after player data has loaded and before the scene change.
        PlayerPrefsSystem.IsLoaded = true;
        yield return null;

        SceneManager.LoadScene(PlayerPrefsSystem.GoToStage);
    }
    /// <summary>
    /// Generic Chinese maps to traditional, and unlisted languages fall back to English.
    /// </summary>
    private void CheckLanguage() {
        switch (Application.systemLanguage) {
            case SystemLanguage.English:
                PlayerPrefsSystem.NowLanguage = Language.EN;
                break;
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese:
                PlayerPrefsSystem.NowLanguage = Language.ZH_TW;
                break;
            case SystemLanguage.ChineseSimplified:
                PlayerPrefsSystem.NowLanguage = Language.ZH_CH;
                break;
            case SystemLanguage.Japanese:
                PlayerPrefsSystem.NowLanguage = Language.JP;
                break;
            default:
                PlayerPrefsSystem.NowLanguage = Language.EN;
                break;
        }
    }
}
