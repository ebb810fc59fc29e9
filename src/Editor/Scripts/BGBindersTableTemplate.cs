/*
 * Draws the editor table for a batch binder's template binders. It has a single column whose
 * button shows the template and opens a popup text editor; the result is the bound string. Each
 * edit records undo, and in play mode with live update the binder is rebound immediately.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableTemplate : BGBindersTable<BGDBTemplate>
	{
		protected override Type GetValueType(BGDBTemplate binder)
		{
			return typeof(string);
		}

		protected override void ShowResult(BGDBTemplate item, float totalWidth)
		{
			// A null value falls back to a localized placeholder.
			GUILayout.TextArea((string)item.ValueToBind ?? BGLoc.Ed_Template_SourceValueNull, BGStyle.Editor_textArea, GUILayout.Width(totalWidth));
		}

		protected override void AddColumnsInternal(float availableSpace)
		{
			columns.Add(new Column(
				availableSpace,
				BGLoc.Ed_Template_Result,
				BGLoc.Tip_Ed_Template_Template, (key, binder, options) =>
				{
					var field = (BGDBTemplate) binder;
					var value = GUILayout.Button(field.Template, BGStyle.CellButtonLB, options);
					if (!value) return;
					// The popup callback runs on every redraw, so only a real change records undo
					// and writes the template.
					BGPopup.Popup(BGLoc.Ed_Template_Editing, 500f, 300f, pos =>
					{
						var newValue = EditorGUILayout.TextArea(field.Template,
							new GUIStyle(BGStyle.Editor_textArea) {stretchHeight = true, stretchWidth = true});
						if (string.Equals(newValue, field.Template)) return;
						Undo.RecordObject(batchBinder,BGLoc.Undo_Binder_Generic);
						field.Template = newValue;
						// Rebinding happens only in play mode and only for live-update binders.
						if (binder.LiveUpdate && EditorApplication.isPlaying) binder.Bind();
					});
				}));
		}

		protected override void ClearAll(BGDBTemplate binder)
		{
			base.ClearAll(binder);
			// After the base reset, the template text is cleared as well.
			binder.Template = null;
		}

		protected override BGDBTemplate Add()
		{
			var dbGraph = new BGDBTemplate();

			// The template list is ensured to exist before the new binder is appended.
			batchBinder.EnsureTemplateBinders().Add(dbGraph);
			return dbGraph;
		}

		protected override void Delete(BGDBTemplate binder)
		{
			batchBinder.TemplateBinders.Remove(binder);
		}
	}
}
