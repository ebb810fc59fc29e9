/*
 * Shared base for field and entity coloring settings. It holds a priority, a provider type name
 * whose instance is created lazily, and three optional sub-models for enum-, relation- and
 * graph-based coloring. Subclasses report through IsEnumMode and IsRelationMode which sub-model is
 * active. Serialization keeps the active enum or relation model and drops the inactive one, and
 * deserialization recreates the active one if it is missing. The enum and relation sub-models
 * follow BGColoringModel's list-plus-dictionary pattern through its static helpers, and their
 * setters and add/remove operations call BGColoringSettings.MarkDirty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BansheeGz.BGDatabase;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
	//encapsulates common data for Field/Entity coloring models
	[Serializable]
	public abstract class BGColoringModelCell : ISerializationCallbackReceiver
	{
		[SerializeField] int priority;
		[SerializeField] BGColoringModelCellEnum enumModel;
		[SerializeField] BGColoringModelCellRelation relationModel;
		[SerializeField] BGColoringModelCellGraph graphModel;

		//id of c# class that was used for calcilation colors
		[SerializeField] string provider;
		/// <summary>
		/// Cached instance, not serialized; it is rebuilt when provider names a different type.
		/// </summary>
		BGCellColorProvider providerInstance;

		//priority of application in multi entity coloring
		public int Priority
		{
			get => priority;
			set
			{
				if (priority == value) return;
				priority = value;
				BGColoringSettings.MarkDirty();
			}
		}

		public string Provider
		{
			get => provider;
			set
			{
				if (provider == value) return;
				provider = value;
				BGColoringSettings.MarkDirty();
			}
		}

		//-----------------  Entity part
		protected abstract bool IsEnumMode { get; }
		protected abstract bool IsRelationMode { get; }

		//used for EnumValueBased coloring mode
		public BGColoringModelCellEnum EnumModel => enumModel;
		/// <summary>
		/// Lazily creates and stores the sub-model, so callers that edit settings never get null,
		/// unlike EnumModel.
		/// </summary>
		public BGColoringModelCellEnum EnumModelNotNull => enumModel ?? (enumModel = new BGColoringModelCellEnum());

		//used for SingleRelationBased coloring mode
		public BGColoringModelCellRelation RelationModel => relationModel;
		public BGColoringModelCellRelation RelationModelNotNull => relationModel ?? (relationModel = new BGColoringModelCellRelation());

		public BGColoringModelCellGraph GraphModel => graphModel;
		public BGColoringModelCellGraph GraphModelNotNull => graphModel ?? (graphModel = new BGColoringModelCellGraph());

		//returns BGCellColorProvider, used for both Code and Graph based coloring modes
		public BGCellColorProvider ProviderInstance
		{
			get
			{
				// The cache is reused only while its type's full name still matches provider; a
				// changed provider name discards it and resolves the type again.
				if (providerInstance != null && providerInstance.GetType().FullName == provider) return providerInstance;

				providerInstance = null;
				if (string.IsNullOrEmpty(provider)) return null;

				var type = BGUtil.GetType(provider);
				if (type == null) return null;
				try
				{
					// If construction or the cast throws, the exception is logged and null is
					// returned, so the getter tries again on the next call.
					providerInstance = (BGCellColorProvider) Activator.CreateInstance(type);
				}
				catch (Exception exc)
				{
					Debug.LogException(exc);
				}


				return providerInstance;
			}
		}

		public virtual void OnBeforeSerialize()
		{
			// Sub-models for inactive modes are set to null before serialization, so switching
			// mode and saving discards their data; the graph model is kept regardless.
			if (IsEnumMode) enumModel?.OnBeforeSerialize();
			else enumModel = null;

			if (IsRelationMode) relationModel?.OnBeforeSerialize();
			else relationModel = null;
		}

		public virtual void OnAfterDeserialize()
		{
			// Recreates the active sub-model if it was not stored, then rebuilds its lookup
			// dictionary from the serialized list.
			if (IsEnumMode) (enumModel = enumModel ?? new BGColoringModelCellEnum()).OnAfterDeserialize();
			if (IsRelationMode) (relationModel = relationModel ?? new BGColoringModelCellRelation()).OnAfterDeserialize();
		}

		//encapsulates enum based settings
		[Serializable]
		public class BGColoringModelEnumBased
		{
			/// <summary>
			/// Holds the enum value as an int; it also serves as the dictionary key.
			/// </summary>
			public int
				Constant;

			public Color Color;
		}

		[Serializable]
		public class BGColoringModelCellEnum
		{
			//id of enum field
			[SerializeField] string enumFieldId;

			//not default
			[SerializeField] List<BGColoringModelEnumBased> enumValues = new List<BGColoringModelEnumBased>();

			//serialized and synchronized with array above;
			[NonSerialized] readonly Dictionary<int, BGColoringModelEnumBased> id2Enum = new Dictionary<int, BGColoringModelEnumBased>();

			public string EnumFieldId
			{
				get => enumFieldId;
				set
				{
					if (enumFieldId == value) return;
					enumFieldId = value;
					BGColoringSettings.MarkDirty();
				}
			}

			public void OnBeforeSerialize()
			{
				BGColoringModel.OnBeforeSerialize(ref enumValues, id2Enum);
			}

			public void OnAfterDeserialize()
			{
				// Every item yields a key, so entries with the same Constant collapse to the last
				// one.
				BGColoringModel.OnAfterDeserialize(enumValues, id2Enum, (BGColoringModelEnumBased t, out int i) =>
				{
					i = t.Constant;
					return true;
				});
			}


			//returns null if not found
			public BGColoringModelEnumBased GetEnumSetting(Enum val)
			{
				// (int)(object)val unboxes the enum, which succeeds only when the enum's
				// underlying type is int; otherwise it throws InvalidCastException.
				return !id2Enum.TryGetValue((int) (object) val, out var setting) ? null : setting;
			}

			public void RemoveEnumSetting(Enum val)
			{
				// Marks dirty whether or not an entry was removed.
				id2Enum.Remove((int) (object) val);
				BGColoringSettings.MarkDirty();
			}

			//never returns null
			public BGColoringModelEnumBased EnsureEnumSetting(Enum val)
			{
				var setting = GetEnumSetting(val);
				if (setting != null) return setting;
				BGColoringSettings.MarkDirty();
				// The new setting is keyed by its Constant, the same int read back on
				// deserialization.
				setting = new BGColoringModelEnumBased {Constant = (int) (object) val};
				id2Enum[setting.Constant] = setting;
				return setting;
			}

			public void ForEachEnumSetting(Action<BGColoringModelEnumBased> action)
			{
				foreach (var pair in id2Enum)
				{
					action(pair.Value);
				}
			}
		}

		//encapsulates relation based settings
		[Serializable]
		public class BGColoringModelRelationBased : BGColoringWithId
		{
			public string
				EntityId;

			public Color Color;


			public string Id => EntityId;
		}

		[Serializable]
		public class BGColoringModelCellRelation
		{
			//id of single relation field
			[SerializeField] string relationFieldId;

			//not default
			[SerializeField] List<BGColoringModelRelationBased> entityValues = new List<BGColoringModelRelationBased>();

			//serialized and synchronized with array above;
			[NonSerialized] readonly Dictionary<BGId, BGColoringModelRelationBased> id2Entity = new Dictionary<BGId, BGColoringModelRelationBased>();

			public string RelationFieldId
			{
				get => relationFieldId;
				set
				{
					if (relationFieldId == value) return;
					relationFieldId = value;
					BGColoringSettings.MarkDirty();
				}
			}

			public void OnBeforeSerialize()
			{
				BGColoringModel.OnBeforeSerialize(ref entityValues, id2Entity);
			}

			public void OnAfterDeserialize()
			{
				// Items whose EntityId does not parse as a BGId are left out of the dictionary.
				BGColoringModel.OnAfterDeserialize(entityValues, id2Entity);
			}

			//returns null if not found
			public BGColoringModelRelationBased GetRelationSetting(BGId entityId)
			{
				return BGColoringModel.GetSettings(entityId, id2Entity);
			}

			public void RemoveRelationSetting(BGId entityId)
			{
				BGColoringModel.RemoveSetting(entityId, id2Entity);
			}

			//never returns null
			public BGColoringModelRelationBased EnsureRelationSetting(BGId entityId)
			{
				// Stores the entity id as a string so it serializes; on load, Id is parsed back
				// into the key.
				return BGColoringModel.EnsureSettings(entityId, id2Entity, () => new BGColoringModelRelationBased {EntityId = entityId.ToString()});
			}

			public void ForEachRelationSetting(Action<BGColoringModelRelationBased> action)
			{
				foreach (var pair in id2Entity)
				{
					action(pair.Value);
				}
			}
		}

		[Serializable]
		public class BGColoringModelCellGraph
		{
			[SerializeField] string graph;

			public string Graph
			{
				get => graph;
				set
				{
					if (graph == value) return;
					graph = value;
					BGColoringSettings.MarkDirty();
				}
			}
		}
	}
}
