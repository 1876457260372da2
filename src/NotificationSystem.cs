/*
 * Schedules local return reminders through the UTNotifications manager when the app is paused or
 * quit, and cancels every pending one when it regains focus, so reminders only fire while the
 * player is away. Texts come from the localization table by key. In the Windows editor the manager
 * is not initialized and scheduling and cancelling are skipped.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UTNotifications;

public class NotificationSystem : MonoBehaviour
{
    private const string productName = "Merge Dogs";
    private const string notificationProfile = "mergedogsnew";

    private void Awake()
    {
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        UTNotifications.Manager.Instance.Initialize(true, 0, false);
    }

    void Start()
    {
    }

    void OnApplicationQuit()
    {
        DoPush();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Only the move into pause schedules; resuming leaves the reminders in place until
            // focus returns and CancelPush clears them.
            DoPush();
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Cancels all notifications the manager has scheduled, not only the ones from this
            // class.
            CancelPush();
        }
    }

    void CancelPush()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        UTNotifications.Manager.Instance.CancelAllNotifications();
    }

    /// <summary>
    /// Schedules two reminders together, one 24 hours and one 48 hours from the current local time.
    /// </summary>
    void DoPush()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        //Push 24H
        PushLeave24H();

        //Push 48H
        PushLeave48H();
    }

    void PushLeave24H()
    {
        string localizationText = null;

        // About half the time the 24-hour reminder uses the leave text, otherwise the offline-full
        // text, still at 24 hours but with a different number argument.
        if (UnityEngine.Random.Range(0f,1f) > 0.5f)
        {
            localizationText = TableStation.Load<LocalizationTable>().LocalizationText("Push_Leave_24H");

            UTNotifications.Manager.Instance.ScheduleNotification
                (DateTime.Now.AddHours(24),
                productName,
                localizationText, 
                0,
                notificationProfile: notificationProfile);
        }
        else
        {
            localizationText = TableStation.Load<LocalizationTable>().LocalizationText("Push_OfflineFull");

            UTNotifications.Manager.Instance.ScheduleNotification
                (DateTime.Now.AddHours(24),
                productName,
                localizationText, 
                2, 
                notificationProfile: notificationProfile);
        }
    }

    void PushLeave48H()
    {
        string localizationText = TableStation.Load<LocalizationTable>().LocalizationText("Push_Leave_48H");

        UTNotifications.Manager.Instance.ScheduleNotification
            (DateTime.Now.AddHours(48),
            productName,
            localizationText,
            1, 
            notificationProfile: notificationProfile);
    }

    /// <summary>
    /// The delay starts at 240 minutes and grows with each owned perk flag; with all four set it is
    /// 240+120+240+480+120 = 1200 minutes, 20 hours.
    /// </summary>
    void PushOfflineFull()
    {
        int toMinutes = 240;
        if (PlayerPrefsSystem.IsNoVideoAd)
        {
            toMinutes += 120;
        }

        if (PlayerPrefsSystem.Is4TimesProfit)
        {
            toMinutes += 240;
        }

        if (PlayerPrefsSystem.Is8TimesProfit)
        {
            toMinutes += 480;
        }

        if (PlayerPrefsSystem.Is2TimesProfit)
        {
            toMinutes += 120;
        }
        string localizationText = TableStation.Load<LocalizationTable>().LocalizationText("Push_OfflineFull");

        UTNotifications.Manager.Instance.ScheduleNotification
            (DateTime.Now.AddMinutes(toMinutes),
            productName,
            localizationText, 
            2, 
            notificationProfile: notificationProfile);
    }

    /// <summary>
    /// Schedules three notifications 20, 40 and 60 seconds out with fixed texts.
    /// </summary>
    void TestPush()
    {
        UTNotifications.Manager.Instance.ScheduleNotification
            (DateTime.Now.AddSeconds(20),
            productName,
            "1",
            100, 
            notificationProfile: notificationProfile);

        UTNotifications.Manager.Instance.ScheduleNotification
            (DateTime.Now.AddSeconds(40),
            productName,
            "2",
            101,
            notificationProfile: notificationProfile);

        UTNotifications.Manager.Instance.ScheduleNotification
            (DateTime.Now.AddSeconds(60),
            productName,
            "3",
            102,
            notificationProfile: notificationProfile);
    }
}
