/*
 * Edits a hashtable field's value for one entity, either in the base manager's popup or in a
 * dedicated docked window, chosen by a flag kept in editor preferences. Edits live in a values
 * table built on first draw. Closing either window runs OnClose, which rebuilds a Hashtable from
 * the table's entries and stores it, or clears the value when nothing usable remains. New
 * hashtable fields are created by an add handler that asks for key and value field types.
 */
using System;
using System.Collections;
using System.Text;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using UnityEngine.Assertions;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerHashtable : BGFieldManagerWithButtonA
    {
        /// <summary>
        /// Shared by all instances and read once from editor preferences; the property setter
        /// writes each change back to the preferences.
        /// </summary>
        private static bool regularWindow = BGEditorPrefs.RegularWindowForHashtable;
        internal static bool RegularWindow
        {
            get => regularWindow;
            set
            {
                regularWindow = value;
                BGEditorPrefs.RegularWindowForHashtable = value;
            }
        }
        

        protected override string WindowKey => "Hashtable";


        private BGFieldHashtableValuesTable editEntries;

        protected override Vector2 PopupSize => new Vector2(350, 300);

        public override AddHandler GetAddHandler()
        {
            return new AddHandlerLocal();
        }
        
        private class AddHandlerLocal : AddHandler
        {
            private BGFieldChooser keyFieldChooser;
            private BGFieldChooser valueFieldChooser;
            /// <summary>
            /// The choosers are created on first draw and filtered to the field types the hashtable
            /// accepts as keys and as values; AddField relies on them already existing.
            /// </summary>
            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                if (keyFieldChooser == null)
                {
                    keyFieldChooser = new BGFieldChooser(meta, BGFieldHashtable.IsFieldSupportedAsKey);
                    valueFieldChooser = new BGFieldChooser(meta, BGFieldHashtable.IsFieldSupportedAsValue);
                }

                BGEditorUtility.Horizontal(() =>
                {
                    BGEditorUtility.Label("Key", 60);
                    keyFieldChooser.Gui(null);
                });
                BGEditorUtility.Horizontal(() =>
                {
                    BGEditorUtility.Label("Value", 60);
                    valueFieldChooser.Gui(null);
                });
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                // Key and value prototype fields are built on a throwaway meta in a fresh repo, so
                // they are not added to the target meta, and are then handed to the new hashtable
                // field.
                var tmpMeta = new BGMetaRow(new BGRepo(), "$(HashtableTempMeta)");
                var keyField = Create(tmpMeta, "Key", keyFieldChooser);
                var valueField = Create(tmpMeta, "Value", valueFieldChooser);

                new BGFieldHashtable(meta, name, keyField, valueField);
            }

            private static BGField Create(BGMetaEntity tmpMeta, string name, BGFieldChooser chooser)
            {
                // With no type chosen the prototype cannot be built, so a BGException naming Key
                // or Value is thrown and no hashtable field is created.
                var currentType = chooser.FieldType;
                if (currentType == null)
                    throw new BGException("$(Error_HashtableKeyField)", name);
                
                // Types that need their own settings are created through the chooser's add
                // handler, others directly; either way the result is then looked up by name.
                if (chooser.OnAddHandler != null)
                    chooser.OnAddHandler.AddField(tmpMeta, name, currentType);
                else
                    BGUtil.Create<BGField>(currentType, false, tmpMeta, name);
                return tmpMeta.GetField(name);
            }
        }


        public override string SettingsToString(BGField field)
        {
            ((BGFieldHashtable) field).CreateKeyValueDelegates(out var key, out var value);
            return "Key type: " + key.ValueType + ", Value type: " + value.ValueType;
        }

        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            // Fields with a custom string format use it; otherwise the button shows a count and
            // the first key: value pairs.
            return field.CustomStringFormatSupported
                ? BGUtil.ToString(field, entity.Index)
                : WrapHashtable(((BGField<Hashtable>) field)[entity.Index]);
        }

        private static string WrapHashtable(Hashtable hashtable)
        {
            if (hashtable == null || hashtable.Count == 0)
                return "$(HashtableEmpty)";

            var builder = new StringBuilder(string.Format("$(HashtableCount)", hashtable.Count));
            var processed = 0;
            foreach (DictionaryEntry entry in hashtable)
            {
                if (processed != 0) builder.Append("$( , )");

                builder.Append(entry.Key).Append("$(: )").Append(entry.Value);

                // The loop stops early for large tables, and an ellipsis shows that there are more
                // than 10 entries.
                if (processed++ >= 10) break;
            }

            if (hashtable.Count > 10) builder.Append("$( ...)");

            return builder.ToString();
        }

        protected override bool HasValue(BGField field, BGEntity entity)
        {
            var hashtable = ((BGField<Hashtable>) field)[entity.Index];
            return hashtable != null && hashtable.Count > 0;
        }

        public override void Open(BGField field, BGEntity entity)
        {
            base.Open(field, entity);

            // In popup mode, the edit table from an earlier open is discarded so the next draw
            // rebuilds it for this field and entity.
            if (!regularWindow) DestroyEdits();
        }

        protected override void Popup(BGField field, BGEntity entity)
        {
            if (!regularWindow)
            {
                base.Popup(field, entity);
            }
            else
            {
                popup = HashtableWindow.Open(this, field, entity);
            }
        }

        // Gui when popup window is open
        protected override void PopupGui(BGEntity entity, BGField field)
        {
            if (editEntries == null)
                editEntries = new BGFieldHashtableValuesTable(this, entity, (BGFieldHashtable) field);
            editEntries.Gui();
        }

        protected override void OnClose(EditorWindow window)
        {
            base.OnClose(window);

            // save changes

            if (editEntries != null && editEntries.Modified)
            {
                var field = editEntries.Field;
                var entity = editEntries.Entity;
                // Nothing is written if the field or entity was deleted while the window was open.
                if (field != null && entity != null && !field.IsDeleted && !entity.IsDeleted)
                {
                    entityContext.SetLastUpdatedFieldId(field.Id);
                    var entries = editEntries.Data;
                    if (entries == null || entries.Count == 0)
                        field.ClearValue(entity.Index);
                    else
                    {
                        var hashtable = new Hashtable();
                        // Entries with a null key or value are dropped and later duplicate keys
                        // overwrite earlier ones; if nothing survives, the stored value is cleared
                        // instead of storing an empty table.
                        foreach (var entry in entries)
                            if (entry.Key != null && entry.Value != null)
                                hashtable[entry.Key] = entry.Value;

                        if (hashtable.Count == 0)
                            field.ClearValue(entity.Index);
                        else
                            ((BGField<Hashtable>) field)[entity.Index] = hashtable;

                    }
                       
                }
            }

            // The edit table is released on every close, saved or not, so a reopen reads the
            // stored value again.
            DestroyEdits();
        }

        private void DestroyEdits()
        {
            if (editEntries == null) return;

            editEntries.Dispose();
            editEntries = null;
        }
        
        /// <summary>
        /// For the dedicated window, closing destroys it, and its OnDestroy calls back into
        /// OnClose, which saves the edits before they are discarded here.
        /// </summary>
        public void CloseWindowSave()
        {
            if (popup != null)
            {
                popup.Close();
                DestroyEdits();
            }
        }

        public void CloseWindowRevert()
        {
            if (popup != null)
            {
                // Detaching the manager first means the window's release skips OnClose, so the
                // edits are dropped without being saved.
                var window = popup as HashtableWindow;
                if (window != null)
                    window.manager = null;
                
                popup.Close();
                DestroyEdits();
            }
        }

        /// <summary>
        /// Closes any open window, drops the edits and reopens in whichever mode RegularWindow now
        /// selects.
        /// </summary>
        internal void ChangeMode(BGFieldHashtable field, BGEntity entity)
        {
            if (popup != null) popup.Close();
            DestroyEdits();
            Popup(field, entity);
        }


        private class HashtableWindow : EditorWindow
        {
            /// <summary>
            /// Tracks the open window so that a new Open can release the previous one.
            /// </summary>
            private static HashtableWindow lastWindow;

            internal BGFieldManagerHashtable manager;
            private BGField field;
            private BGEntity entity;

            public static HashtableWindow Open(BGFieldManagerHashtable manager, BGField field, BGEntity entity)
            {
                // Releasing the old window runs its manager's OnClose, saving those edits before
                // the window is reused for another field or entity.
                if (lastWindow != null && HasOpenInstances<HashtableWindow>()) lastWindow.ReleaseMe();

                lastWindow = GetWindow<HashtableWindow>("Hashtable");

                lastWindow.manager = manager;
                lastWindow.field = field;
                lastWindow.entity = entity;

                lastWindow.Show();
                return lastWindow;
            }

            private void OnGUI()
            {
                BGEditorUtility.WindowLayout(null, () =>
                {
                    // The manager is cleared on release or revert and is not a serialized field,
                    // so it is also lost when Unity recreates the window; an error is shown
                    // instead of the edits.
                    if (manager == null)
                    {
                        BGEditorUtility.HelpBox("$(HashtableRestored)", MessageType.Error);
                        return;
                    }

                    manager.PopupGui(entity, field);
                });
            }

            private void OnDestroy()
            {
                ReleaseMe();
            }

            private void ReleaseMe()
            {
                // References are cleared afterwards so that an OnDestroy following an explicit
                // release does not run OnClose a second time.
                manager?.OnClose(lastWindow);
                manager = null;
                field = null;
                entity = null;
                lastWindow = null;
            }
        }
    }
}
