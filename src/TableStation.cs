using System;
using System.Collections.Generic;

/// <summary>
/// One loaded instance per table class, made on first use.
/// </summary>
public static class TableStation
{
    private static Dictionary<Type, object> Tables = new Dictionary<Type, object>();

    public static T Load<T>() where T : class, new()
    {
        if (!Tables.ContainsKey(typeof(T)))
        {
            Tables.Add(typeof(T), new T());
        }
        return (T)Tables[typeof(T)];
    }
}
