using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Unity's serializable classes (gradients, curves), kept as their Unity JSON</summary>
    public abstract class BGFieldUnityClassA<T> : BGFieldMutableA<T> where T : class, new()
    {
        protected BGFieldUnityClassA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldUnityClassA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Unity's JSON writer keeps these native-backed values only as a field of a serializable class, not at the top level</summary>
        [Serializable]
        private class Holder
        {
            public T Value;
        }

        protected override string ConvertToString(T value)
        {
            return JsonUtility.ToJson(new Holder { Value = value });
        }

        protected override T ConvertFromString(string value)
        {
            return string.IsNullOrEmpty(value) ? new T() : JsonUtility.FromJson<Holder>(value)?.Value ?? new T();
        }
    }
}
