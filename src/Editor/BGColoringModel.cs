/*
 * Stores editor coloring settings at three levels (meta, field and entity), each held in a
 * BGId-keyed dictionary for lookup and mirrored into a list only for Unity serialization.
 * OnBeforeSerialize copies dictionary values into the lists, and OnAfterDeserialize rebuilds the
 * dictionaries, skipping items whose string id fails to parse. Nested models call the static
 * generic helpers with their own lists and dictionaries. Ensure and Remove methods call
 * BGColoringSettings.MarkDirty when they change something, and Trim drops settings whose meta or
 * field is absent from the loaded repository.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	[Serializable]
	public class BGColoringModel : ISerializationCallbackReceiver
	{
		/// <summary>
		/// Extracts a dictionary key from a list item; returning false makes OnAfterDeserialize
		/// skip that item.
		/// </summary>
		internal delegate bool KeyProvider<T, K>(T t, out K key);

		//colors for metas
		[SerializeField] List<BGColoringModelMeta> Metas = new List<BGColoringModelMeta>();
		[NonSerialized] private readonly Dictionary<BGId, BGColoringModelMeta> id2Meta = new Dictionary<BGId, BGColoringModelMeta>();

		//colors for fields
		[SerializeField] List<BGColoringModelFields> Fields = new List<BGColoringModelFields>();
		[NonSerialized] readonly Dictionary<BGId, BGColoringModelFields> id2Field = new Dictionary<BGId, BGColoringModelFields>();


		//colors for entities
		[SerializeField] List<BGColoringModelEntity> Entities = new List<BGColoringModelEntity>();
		[NonSerialized] readonly Dictionary<BGId, BGColoringModelEntity> id2Entity = new Dictionary<BGId, BGColoringModelEntity>();

		//if true - then should be applied to selected meta only, otherwise - should be applied globally
		[SerializeField] bool applyToSelectedMeta;

		public bool ApplyToSelectedMeta
		{
			get => applyToSelectedMeta;
			set
			{
				// Skips MarkDirty when the value is unchanged.
				if (applyToSelectedMeta == value) return;
				applyToSelectedMeta = value;
				BGColoringSettings.MarkDirty();
			}
		}

		public void Trim()
		{
			// Trim does nothing without a usable repository, and also stops when the repository
			// has no metas, so settings are kept in that case.
			if (!BGRepo.Ok) return;

			//remove metas
			var bgRepo = BGRepo.I;
			if (bgRepo.CountMeta == 0) return;

			// One list serves as a scratch buffer; Remove clears it after each pass, so each
			// CheckMeta call starts empty.
			var toRemove = new List<BGId>();


			CheckMeta(bgRepo, toRemove, id2Meta);
			CheckMeta(bgRepo, toRemove, id2Field);
			CheckMeta(bgRepo, toRemove, id2Entity);

			// For each meta that still exists, field settings naming a field the meta no longer
			// has are collected inside the callback and removed only afterwards, because the
			// dictionary is being enumerated during ForEachFieldSetting; the buffer is then
			// cleared for the next meta.
			foreach (var pair in id2Field)
			{
				var meta = bgRepo.GetMeta(pair.Key);
				if (meta == null) continue;
				pair.Value.ForEachFieldSetting(field =>
				{
					if (!BGId.TryParse(field.FieldId, out var id) || !meta.HasField(id)) toRemove.Add(id);
				});
				foreach (var fieldId in toRemove) pair.Value.RemoveFieldSetting(fieldId);
				toRemove.Clear();
			}
		}

		//--------------  all series
		private void CheckMeta<T>(BGRepo repo, List<BGId> toRemove, Dictionary<BGId, T> dict)
		{
			foreach (var pair in dict)
			{
				if (!repo.HasMeta(pair.Key)) toRemove.Add(pair.Key);
			}

			// Ids are gathered first and removed after the loop, since a Dictionary cannot be
			// modified while it is being enumerated.
			Remove(dict, toRemove);
		}

		private void Remove<T>(Dictionary<BGId, T> dict, List<BGId> toRemove)
		{
			if (toRemove.Count == 0) return;
			foreach (var id in toRemove) dict.Remove(id);
			toRemove.Clear();
		}

		public void OnBeforeSerialize()
		{
			OnBeforeSerialize(ref Metas, id2Meta);
			OnBeforeSerialize(ref Fields, id2Field);
			OnBeforeSerialize(ref Entities, id2Entity);
		}

		public void OnAfterDeserialize()
		{
			OnAfterDeserialize(Metas, id2Meta);
			OnAfterDeserialize(Fields, id2Field);
			OnAfterDeserialize(Entities, id2Entity);
		}

		internal static void OnBeforeSerialize<T>(ref List<T> list, Dictionary<BGId, T> dictionary) where T : BGColoringWithId
		{
			OnBeforeSerialize<T, BGId>(ref list, dictionary);
		}

		internal static void OnAfterDeserialize<T>(List<T> list, Dictionary<BGId, T> dictionary) where T : BGColoringWithId
		{
			OnAfterDeserialize(list, dictionary, (T t, out BGId id) => BGId.TryParse(t.Id, out id));
		}

		internal static void OnBeforeSerialize<T, K>(ref List<T> list, Dictionary<K, T> dictionary)
		{
			// Reuses the existing list and clears it so stale entries do not survive; if Unity
			// left it null, a new list is assigned back through ref.
			if (list == null) list = new List<T>();
			else list.Clear();

			foreach (var pair in dictionary)
			{
				list.Add(pair.Value);
			}
		}

		internal static void OnAfterDeserialize<T, K>(List<T> list, Dictionary<K, T> dictionary, KeyProvider<T, K> keyProvider)
		{
			// The dictionary is cleared first, so a null or empty list leaves it empty; items
			// sharing a key overwrite earlier ones, so the last one wins.
			dictionary.Clear();
			if (list == null || list.Count == 0) return;

			foreach (var item in list)
			{
				if (keyProvider(item, out var key)) dictionary[key] = item;
			}
		}

		//--------------  Metas
		public int CountMetaSettings => id2Meta.Count;

		public BGColoringModelMeta GetMetaSetting(BGId metaId)
		{
			return GetSettings(metaId, id2Meta);
		}

		public void RemoveMetaSetting(BGId metaId)
		{
			RemoveSetting(metaId, id2Meta);
		}

		public BGColoringModelMeta EnsureMetaSetting(BGId metaId)
		{
			return EnsureSettings(metaId, id2Meta, () => new BGColoringModelMeta {MetaId = metaId.ToString()});
		}

		//--------------  Fields
		public int CountFieldsSettings => id2Field.Count;

		public BGColoringModelFields GetFieldsSetting(BGId metaId)
		{
			return GetSettings(metaId, id2Field);
		}

		public void RemoveFieldsSetting(BGId metaId)
		{
			RemoveSetting(metaId, id2Field);
		}

		public void ForEachFieldsSetting(Action<BGColoringModelFields> action)
		{
			foreach (var pair in id2Field)
			{
				action(pair.Value);
			}
		}

		public BGColoringModelFields EnsureFieldsSetting(BGId metaId)
		{
			return EnsureSettings(metaId, id2Field, () => new BGColoringModelFields {MetaId = metaId.ToString()});
		}

		//--------------  Entities
		public int CountEntitySettings => id2Entity.Count;

		public BGColoringModelEntity GetEntitySetting(BGId metaId)
		{
			return GetSettings(metaId, id2Entity);
		}

		public void RemoveEntitySetting(BGId metaId)
		{
			RemoveSetting(metaId, id2Entity);
		}

		public BGColoringModelEntity EnsureEntitySetting(BGId metaId)
		{
			return EnsureSettings(metaId, id2Entity, () => new BGColoringModelEntity {MetaId = metaId.ToString()});
		}

		public void ForEachEntitySetting(Action<BGColoringModelEntity> action)
		{
			foreach (var pair in id2Entity)
			{
				action(pair.Value);
			}
		}

		//--------------  all series
		internal static T GetSettings<T>(BGId id, Dictionary<BGId, T> dict)
		{
			// Returns default(T), which is null for the setting classes used here, when the id is
			// missing.
			return dict.TryGetValue(id, out var setting) ? setting : default;
		}

		internal static void RemoveSetting<T>(BGId id, Dictionary<BGId, T> dict)
		{
			// Marks settings dirty only when something was actually removed.
			if (dict.Remove(id)) BGColoringSettings.MarkDirty();
		}

		internal static T EnsureSettings<T>(BGId id, Dictionary<BGId, T> dict, Func<T> factory)
		{
			var setting = GetSettings(id, dict);
			// Only the creation path marks settings dirty; an existing setting is returned
			// unchanged.
			if (setting != null) return setting;
			BGColoringSettings.MarkDirty();
			setting = factory();
			dict[id] = setting;

			return setting;
		}
	}
}
