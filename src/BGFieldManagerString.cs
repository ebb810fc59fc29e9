/*
 * Edits string fields inline, with optional rich-text rendering read from the editor preference
 * when the manager is constructed. Edit wraps the chosen editor in the multiline helpers unless
 * DoNotSupportMultiline is set. Every editor path turns an empty result into null.
 */
using System;
using BansheeGz.BGDatabase;
using BansheeGz.BGDatabase.Editor;
using UnityEditor;
using UnityEngine;
using static BansheeGz.BGDatabase.Editor.BGStyle;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerString : BGFieldManagerInlinedA<string>
    {
	    protected readonly bool richText = BGEditorPrefs.RichText;
	    protected bool DoNotSupportMultiline;


		public bool RichText => richText;

		#region protected

		public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
		{
			if (!DoNotSupportMultiline) MultilineBefore();

			var typed = (BGField<string>)field;
            if (!richText) base.Edit( context, field, entity, fieldContext);
            else EditWithRichText(context, typed, entity, fieldContext);

			if (!DoNotSupportMultiline) MultilineAfter(context, typed, entity);

		}


        protected void EditWithRichText(BGEntityViewContext context, BGField<string> field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            //field
            var orig = field[entity.Index];

            // Field id plus entity index gives the text box a control name unique to each cell,
            // and the focus check in the overload below relies on that name.
            var str = EditWithRichText(fieldContext, field.Id + entity.Index.ToString(), orig);

            //save changes
            if (!Equals(orig, str)) field[entity.Index] = str;
        }

        public  string EditWithRichText(BGFieldViewContext fieldContext, string controlName, string value)
        {
            GUI.SetNextControlName(controlName);

            var style = GetStyle(fieldContext, !string.IsNullOrEmpty(value));
            // Rich-text markup is rendered only while the box is not focused, so the raw tags stay
            // visible and editable while typing.
            if(GUI.GetNameOfFocusedControl() != controlName) style = new GUIStyle(style){richText=true};


            var str = EditorGUILayout.TextField(value, style, fieldContext.Options);
            return string.IsNullOrEmpty(str) ? null : str;
        }

		protected override string ShowEditor(string value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

		public string Show(string value, BGFieldViewContext fieldContext)
		{
			var str = EditorGUILayout.TextField(value, GetStyle(fieldContext, !string.IsNullOrEmpty(value)), fieldContext.Options);


			return string.IsNullOrEmpty(str) ? null : str;
        }

		#endregion


		#region Multiline
		public static void MultilineBefore() => BGMultilineStringEditor.Before();

		public static void MultilineAfter(BGEntityViewContext context, BGField<string> typedField, BGEntity entity)
		{
			if(BGMultilineStringEditor.Active)
				BGMultilineStringEditor.After(context, typedField, entity);

			// Only during repaint, and only for values that hold a line break, a small ellipsis
			// label is drawn at the top-right of the field just laid out, with the full text as
			// its tooltip.
			if (!BGEditorUtility.EventIsRepaint) return;

			var value = typedField[entity.Index];
			if (value == null || value.IndexOf('\n') == -1) return;

			var last = GUILayoutUtility.GetLastRect();
			GUI.Label(new Rect(last.xMax - 10, last.y - 4, 10, 12), new GUIContent("…", value), Editor_label);


		}
		#endregion

	}
}
