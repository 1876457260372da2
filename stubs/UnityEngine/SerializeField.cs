// Stand-in for UnityEngine.SerializeField (Unity engine): marks a private field that the scene and Instantiate keep.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
