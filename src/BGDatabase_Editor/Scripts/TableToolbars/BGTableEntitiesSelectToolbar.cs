/*
 * Foldable toolbar that draws the entity selection controls, disabled while the data-protection
 * PaintEnabled flag is set; folding stores the state in TBSelectFolded and fires a settings
 * change.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGTableEntitiesSelectToolbar : BGTableEntitiesToolbarA
	{
		public BGTableEntitiesSelectToolbar(BGTableEntities table) : base(table, BGSettingsEditor.Model.TBSelectFolded)
		{
		}


		protected override void MyGui()
		{
			using (BGUsingEditor.DisableGUI(table.DataProtectionUi.PaintEnabled))
			{
				table.EntitySelection.Gui(table);
			}
		}

		protected override void SetFolded(bool value)
		{
			BGSettingsEditor.Model.TBSelectFolded = value;
			BGSettingsEditor.FireChange();
		}
	}
}
