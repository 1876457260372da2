// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): prints the user id and each event with its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public class Analytics
    {
        public static void SetUserId(string userId)
        {
            Debug.Log("Analytics: user " + userId);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            string values = eventData == null ? string.Empty : " {" + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)) + "}";
            Debug.Log("Analytics: " + customEventName + values);
        }
    }
}
