/*
 * Holds the per-field coloring settings for one meta, identified by MetaId. Settings live in the
 * id2Field dictionary while editing. Before Unity serializes, the fields list is rebuilt from that
 * dictionary; after deserialization, the dictionary is rebuilt from the list. Both steps use the
 * shared static helpers in BGColoringModel.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGColoringModelFields : ISerializationCallbackReceiver, BGColoringWithId
	{
		public string
			MetaId;

		[SerializeField] List<BGColoringModelField> fields = new List<BGColoringModelField>();

		[NonSerialized] readonly Dictionary<BGId, BGColoringModelField> id2Field = new Dictionary<BGId, BGColoringModelField>();


		public string Id => MetaId;

		public void OnBeforeSerialize()
		{
			BGColoringModel.OnBeforeSerialize(ref fields, id2Field);
		}

		public void OnAfterDeserialize()
		{
			BGColoringModel.OnAfterDeserialize(fields, id2Field);
		}

		public int CountFieldSettings => id2Field.Count;

		public BGColoringModelField GetFieldSetting(BGId fieldId)
		{
			return BGColoringModel.GetSettings(fieldId, id2Field);
		}


		public void RemoveFieldSetting(BGId fieldId)
		{
			BGColoringModel.RemoveSetting(fieldId, id2Field);
		}

		public void ForEachFieldSetting(Action<BGColoringModelField> action)
		{
			foreach (var pair in id2Field)
			{
				action(pair.Value);
			}
		}


		public BGColoringModelField EnsureFieldSetting(BGId fieldId)
		{
			// The new setting stores the field id in string form, and OnAfterDeserialize later
			// parses it back into the dictionary key.
			return BGColoringModel.EnsureSettings(fieldId, id2Field, () => new BGColoringModelField {FieldId = fieldId.ToString()});
		}
	}
}
