/*
 * Foldable toolbar that draws the table's pager; folding stores the state in TBPageFolded and
 * fires a settings change.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableEntitiesPagerToolbar : BGTableEntitiesToolbarA
	{
		public BGTableEntitiesPagerToolbar(BGTableEntities table) : base(table, BGSettingsEditor.Model.TBPageFolded)
		{
		}

		protected override void MyGui()
		{
			table.Pager.Gui();
		}

		protected override void SetFolded(bool value)
		{
			BGSettingsEditor.Model.TBPageFolded = value;
			BGSettingsEditor.FireChange();
		}
	}
}
