// Stand-in for UnityEngine.SerializeField (Unity engine): marks a field as serialized (JsonUtility, Instantiate, field defaults).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
