/*
 * Maps each addon type to its editor manager in one shared static map that fills on first access.
 * Subclasses supply a view and may hook into repository saving.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGAddonManagerA
	{
		private static readonly Dictionary<Type, BGAddonManagerA> type2Manager = new Dictionary<Type, BGAddonManagerA>();

		public static Dictionary<Type, BGAddonManagerA> Type2Manager
		{
			get
			{
				// An empty map means the managers are not loaded yet, so they load lazily here. If
				// loading adds none, it is retried on every access.
				if (type2Manager.Count == 0)
				{
					BGEditorUtility.LoadManagers<BGAddonManagerA, BGAddon.AddonDescriptor>(BGAddon.AddonTypes, type2Manager);
				}
				return type2Manager;
			}
		}

		public static BGAddonManagerA GetManager(Type addonType)
		{
			return Type2Manager.Get(addonType);
		}

		public abstract BGView GetView();

		public virtual void Save(BGRepoSavingContext repoSavingContext)
		{ }

		public virtual void OnBeforeSave()
		{ }
	}
}
