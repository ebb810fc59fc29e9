/*
 * Base editor pane for a meta, always in a scroll view, whose constructor adds a header with Id,
 * name and an optional delta-mode notice. While delta mode is active, that view turns GUI.enabled
 * off for the controls drawn after it. Name edits go through EditMetaName, which runs a chain of
 * checks and keeps the old name on any error. Subclasses add buttons beside the name through
 * ShowAfterName.
 */
using System;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public abstract class BGPaneMeta : BGVerticalPane
    {
        protected const int LabelWidth = 70;

        protected readonly BGMetaEntity Meta;
        public MetaStructureI MetaStructure;

        public BGPaneMeta([NotNull] BGMetaEntity meta)
        {
            Meta = meta;

            UseScrollView = true;

            Add(new BGView.DefaultView(() =>
            {
                var deltaWarningOn = BGDeltaManager.Ok;

                // While delta mode is on, the notice is shown and all following controls in the
                // pane are drawn disabled.
                if (deltaWarningOn) BGEditorUtility.HelpBox("Delta mode is active, table structure can not be changed", MessageType.Info);
                GUI.enabled = !deltaWarningOn;

                ShowId(meta);
                // System metas and metas that belong to an addon package have their name field
                // disabled.
                using (BGUsingEditor.DisableGUI(meta.System || !string.IsNullOrEmpty(meta.Addon)))
                    EditMetaName(meta, ShowAfterName);
            }));
        }

        public virtual void ShowAfterName()
        {
        }

        public static void ShowId(BGMetaObject meta)
        {
            using (BGUsingEditor.LabelWidth(LabelWidth))
                EditorGUILayout.TextField("Id", meta.Id.ToString() ?? string.Empty, BGStyle.Editor_textField);
        }

        public static void EditMetaName(BGMetaObject meta, Action postNameAction = null)
        {
            // Filled inside the horizontal layout; a DelayedTextField returns the new text only
            // once the edit is committed.
            string name = string.Empty;
            using (BGUsingEditor.LabelWidth(LabelWidth))
                BGEditorUtility.Horizontal(() =>
                {
                    name = EditorGUILayout.DelayedTextField("Name", meta.Name, BGStyle.Editor_textField);
                    postNameAction?.Invoke();
                });

            if (string.Equals(name, meta.Name)) return; //no change

            //check for validity
            var error = BGMetaObject.CheckName(name) ?? BGUtil.CheckNameForNewMetaObject(name);

            if (error == null)
                //check for duplicates
                try
                {
                    BGRepo.I.ErrorIfMetaNameIsNotUnique(name);
                }
                catch (Exception e)
                {
                    // Uniqueness failures arrive as exceptions; their message becomes the error,
                    // with a fallback message when it is null.
                    error = e.Message ?? "Name " + name + " is not unique";
                }

            if (error == null && meta is BGMetaEntity entity) error = CheckMetaNameCaseInsensitive(name, entity);

            if (error == null) meta.Name = name;
            else
            {
                // Keyboard focus is cleared so the rejected text is not left in the field before
                // the GUI pass exits with the error.
                GUIUtility.keyboardControl = 0;
                BGEditorUtility.Exit("name is not valid: {0}", error);
            }
        }

        public static string CheckMetaNameCaseInsensitive(string name, [CanBeNull] BGMetaEntity metaToIgnore = null)
        {
            // Returns null when the preference is off or the name is empty.
            if (!BGEditorPrefs.CaseInsensitiveCheck || string.IsNullOrEmpty(name)) return null;

            var count = BGRepo.I.CountMeta;
            for (var i = 0; i < count; i++)
            {
                var meta = BGRepo.I.GetMeta(i);
                // Skips the meta being renamed, so changing its own name from "Item" to "ITEM" is
                // not reported.
                if (metaToIgnore != null && metaToIgnore.Equals(meta)) continue;

                // Only a match that differs in case is reported: "items" against an existing
                // "Items" fails, but an exact "Items" passes here, because exact duplicates belong
                // to the uniqueness check.
                if (string.Equals(name, meta.Name, StringComparison.InvariantCultureIgnoreCase)
                    && !string.Equals(name, meta.Name, StringComparison.InvariantCulture)) return "Name '" + name + "' already exists in repository as '" + meta.Name + "'";
            }

            return null;
        }

        /// <summary>
        /// Exposed through the public MetaStructure field; it offers a tree refresh and a
        /// write-only Current meta.
        /// </summary>
        public interface MetaStructureI
        {
            void UpdateTree();
            BGMetaEntity Current { set; }
        }
    }
}
