// Stand-in for Unity's API: UnityEngine.SerializeField, marks a private field as serialised.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
