/*
 * Draws one table cell in a view that compares the current database with a saved copy. OnGui takes
 * one of four paths, chosen by callbacks supplied at construction. A removed row shows the saved
 * field's value, or a placeholder when there is no saved field. An added row is edited over an
 * "added" background. A changed value is edited in a narrower cell over a "changed" background,
 * with a button that copies the saved value back. Any other cell is edited plainly.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public class BGColumnDelta : BGColumnField
	{
		private readonly BGField savedField;
		private readonly System.Func<bool> deltaFilterOnWithRemoveState;
		private readonly System.Func<bool> deltaCurrentEntityIsAdded;
		private readonly System.Func<BGEntity> deltaCurrentEntity;

		public BGColumnDelta(BGEntityViewContext Context, BGField field, BGFieldManagerA editor, BGEntitySelection selection, BGDataProtectionUI dataProtection, BGTableShortCutsController shortCutsController, BGKeyboardNavigationHolder keyboardNavigationHolder, System.Func<bool> deltaFilterOnWithRemoveState, System.Func<bool> deltaCurrentEntityIsAdded, BGField savedField, System.Func<BGEntity> deltaCurrentEntity) : base(Context, field, editor, selection, dataProtection, shortCutsController,keyboardNavigationHolder,null)
		{
			this.savedField = savedField;
			this.deltaFilterOnWithRemoveState = deltaFilterOnWithRemoveState;
			this.deltaCurrentEntityIsAdded = deltaCurrentEntityIsAdded;
			this.deltaCurrentEntity = deltaCurrentEntity;
		}

		public override void OnGui(BGEntity o, BGFieldViewContext context)
		{
			// Editing is disabled for system fields other than entity-name fields, and for cells
			// that data protection locks for this entity.
			using(BGUsingEditor.DisableGUI(field.System && !(field is BGFieldEntityNameContract) || protectionUi.On && protectionUi.RepoProtection.IsEditDisabled(field.MetaId, field.Id, o.Id)))
			{
				//if showing removed
				if (deltaFilterOnWithRemoveState())
				{
					//must be removed
					if (savedField == null)
					{
						GUILayout.Label("<Removed>", BGStyle.Cell, context.Options);
						return;
					}

					renderer.Edit(entityContext, savedField, o, context);
					return;
				}

				//not removed
				if (deltaCurrentEntityIsAdded())
				{
					renderer.Edit(entityContext, field, o, context);

					//if repaint - show "added" background
					if (BGEditorUtility.EventIsRepaint) GUI.DrawTextureWithTexCoords(GUILayoutUtility.GetLastRect(), BGDeltaManager.TextureAdded, new Rect(0, 0, 1, 1));

					return;
				}

				var savedEntityIndex = -1;
				var currentEntity = deltaCurrentEntity();
				// IsChanged also fills savedEntityIndex with this entity's row in the saved data,
				// which the tooltip and the copy below use.
				if (BGDeltaManager.IsChanged(field, currentEntity, savedField, ref savedEntityIndex))
				{
					var width = context.Width;
					// Narrows the editor by 22 to leave room for the revert button; the old width
					// is restored afterwards so later users of the context see it unchanged.
					context.Set(width - 22, context.Height);

					renderer.Edit(entityContext, field, o, context);

					//restore previous size
					context.Set(width, context.Height);

					//if repaint - show update background
					if (BGEditorUtility.EventIsRepaint) GUI.DrawTextureWithTexCoords(GUILayoutUtility.GetLastRect(), BGDeltaManager.TextureChanged, new Rect(0, 0, 1, 1));

					// Copy from Saved 
					var from = field.ToString(currentEntity.Index);
					var to = savedField.ToString(savedEntityIndex);
					if (GUILayout.Button(new GUIContent("↓", from + "<= " + to), BGStyle.ButtonRevert, GUILayout.Width(BGEditorUtility.MinRowHeight),
						GUILayout.Height(BGEditorUtility.MinRowHeight)))
					{
						// Overwrites the current value with the saved one, then fires the change
						// event so listeners see the update.
						field.CopyValue(savedField, currentEntity.Id, savedEntityIndex, currentEntity.Id);
						field.FireValueChanged(currentEntity);
					}

					return;
				}

				renderer.Edit(entityContext, field, o, context);
			}
		}

	}
}
