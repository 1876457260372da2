using UnityEngine;

public static class AdCommon
{
    /// <summary>
    /// This device's id, as Google ads lists a test device (upper-case).
    /// </summary>
    public static string DeviceIdForAdmob
    {
        get { return SystemInfo.deviceUniqueIdentifier.ToUpper(); }
    }
}
