/*
 * Copies the pairs into two parallel lists before Unity serializes the object and rebuilds the
 * dictionary from them afterwards, with keys[i] paired with values[i].
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Dictionary that JsonUtility can save: its pairs are kept in two serialized lists</summary>
    [Serializable]
    public class BGHashtableForSerialization<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<TKey> keys = new List<TKey>();
        [SerializeField] private List<TValue> values = new List<TValue>();

        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach (var pair in this)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();
            if (keys == null || values == null) return;
            // If the lists differ in length, the tail of the longer one is lost: 3 keys and 2
            // values give 2 pairs.
            var count = Math.Min(keys.Count, values.Count);
            for (var i = 0; i < count; i++)
            {
                // The indexer lets a repeated key overwrite the earlier value, where Add would
                // throw.
                this[keys[i]] = values[i];
            }
        }
    }
}
