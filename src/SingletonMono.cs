/*
 * A lazy singleton for scene components. The first Instance read, or a read after the held object
 * is destroyed, searches the scene for a T. If none exists, it creates a GameObject named after
 * the type and adds a T.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));//尋找場景中是否有 Instance
                // With several T in the scene, the one FindObjectOfType returned is kept and
                // nothing is created.
                if (FindObjectsOfType(typeof(T)).Length > 1)
                {
                    return instance;
                }

                if (instance == null)//沒有 Instance 的話就建立一個
                {
                    var instanceObject = new GameObject(typeof(T).ToString());
                    instance = instanceObject.AddComponent<T>();
                }
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
