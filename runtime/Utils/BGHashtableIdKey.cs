using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Dictionary by id that JsonUtility can save: the ids are kept as text in one serialized list, the values in another</summary>
    [Serializable]
    public class BGHashtableIdKey<T> : Dictionary<BGId, T>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<string> keys = new List<string>();
        [SerializeField] private List<T> values = new List<T>();

        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach (var pair in this)
            {
                keys.Add(pair.Key.ToString());
                values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();
            if (keys == null || values == null) return;
            var count = Math.Min(keys.Count, values.Count);
            for (var i = 0; i < count; i++)
            {
                if (BGId.TryParse(keys[i], out var id)) this[id] = values[i];
            }
        }
    }
}
