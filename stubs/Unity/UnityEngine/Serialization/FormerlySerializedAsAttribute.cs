// Stand-in for Unity's API: UnityEngine.Serialization.FormerlySerializedAsAttribute, an earlier name of a serialised field.
using System;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
