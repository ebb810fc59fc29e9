/*
 * Lists every table sorted by name and, on repaint, marks each one whose coloring mode is not
 * NoColor with a translucent black texture labelled "Color is showing".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColoringEntityMetaList : BGListView<BGMetaEntity>
	{
		private readonly List<BGMetaEntity> all = new List<BGMetaEntity>();
		private Texture2D clr;

		public BGColoringEntityMetaList() : base(BGMetaType.Editor_Entities, null)
		{
			Provider = () =>
			{
				BGRepo.I.FindMetas(all);
				// Ordinal order is culture-independent, e.g. "Zebra" sorts before "apple" since
				// upper-case codes are lower.
				all.Sort((b, c) => String.Compare(b.Name, c.Name, StringComparison.Ordinal));

				return all;
			};
		}

		protected override void ItemUi(BGMetaEntity meta, GUIStyle guiStyle, bool isCurrent)
		{
			base.ItemUi(meta, guiStyle, isCurrent);
			// Marking is drawn only during repaint events.
			if (!BGEditorUtility.EventIsRepaint)
				return;

			var modelEntity = BGColoringSettings.Model.GetEntitySetting(meta.Id);
			if (modelEntity == null || modelEntity.Mode == BGColoringModelEntity.BGColoringModeEnum.NoColor) return;

			//mark the table which has its own coloring settings
			var texture = BGEditorUtility.Texture1X1(ref clr, () => Color.black * new Color(1, 1, 1, 0.2f));
			BGColoringFieldTree.Ui(texture, "Color is showing");
		}
	}
}
