/*
 * A lazy generic singleton: the first Instance read builds a T with new(). The setter replaces it,
 * and setting null makes the next read rebuild.
 */
using UnityEngine;

public class Singleton<T> where T : Singleton<T>, new()
{
    protected static T instance;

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
}
