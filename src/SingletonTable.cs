using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// On first Instance read, loads Resources "Table/&lt;class built&gt;" as JSON mapping ID to T1. A
/// missing asset leaves the table empty.
/// </summary>
public class SingletonTable<T, T1> where T : SingletonTable<T, T1>, new() where T1 : struct
{
    protected static T instance;

    protected Dictionary<string, T1> TableData = new Dictionary<string, T1>();

    public List<string> ListID = new List<string>();

    public SingletonTable()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(Path);

        if (textAsset != null)
        {
            TableData = JsonConvert.DeserializeObject<Dictionary<string, T1>>(textAsset.text);

            foreach (KeyValuePair<string, T1> pair in TableData)
            {
                // ListID follows the dictionary's enumeration order.
                ListID.Add(pair.Key);
            }
        }
    }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    private string Path
    {
        get
        {
            // The class built (T or a TableBase table), by its full name with any namespace.
            return string.Format("Table/{0}", GetType());
        }
    }
}
