/*
 * Edits one record's hashtable field value as a paged table. The constructor copies the supported
 * key/value pairs into a working list of Entry objects, sorts them by key when the key type is
 * IComparable, and shows them ten per page. Key and value cells are drawn by editors chosen from
 * the sub-manager of each helper field. Adding or removing rows sets the modified flag, and
 * Modified also reports edits made through either editor. The header switches between popup and
 * window mode through the manager and, in window mode, offers Cancel and Save & Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEditorInternal;
using UnityEngine;
using Object = UnityEngine.Object;


namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldHashtableValuesTable : BGTableView<BGFieldHashtableValuesTable.Entry>, IDisposable
    {
        /// <summary>
        /// The working copy: edits change this list, not the field's stored value, and it is
        /// exposed through Data.
        /// </summary>
        private readonly List<Entry> dataList = new List<Entry>();
        private readonly BGFieldManagerHashtable manager;
        private readonly BGFieldHashtable field;
        private readonly BGEntity entity;
        /// <summary>
        /// Set only by adding or removing rows; cell edits are tracked by the editors' own Modified
        /// flags.
        /// </summary>
        private bool modified;

        private readonly BGHashtableFieldEditorA keyEditor;
        private readonly BGHashtableFieldEditorA valueEditor;
        private readonly BGPager<Entry> pager;

        public bool Modified => modified || keyEditor.Modified || valueEditor.Modified;


        public BGFieldHashtable Field => field;

        public BGEntity Entity => entity;

        public List<Entry> Data => dataList;

        public BGFieldHashtableValuesTable(BGFieldManagerHashtable manager, BGEntity entity, BGFieldHashtable field) : base("editValues")
        {
            this.manager = manager;
            this.entity = entity;
            this.field = field;

            UseScrollView = true;

            // Helper fields describing the key and value types; they choose the cell editors,
            // filter stored pairs and supply defaults for new rows.
            field.CreateKeyValueDelegates(out var key, out var value);


            keyEditor = EditorFor(key, e => e.Key, (e, v) => e.Key = v);
            valueEditor = EditorFor(value, e => e.Value, (e, v) => e.Value = v);

            // The page size is fixed at 10 and the Go button is hidden.
            pager = new BGPager<Entry>(() =>
                dataList.IsEmpty() ? 0 : dataList.Count)
            {
                SizeGetter = () => 10,
                DisableGoButton = true
            };


            // A null or empty stored value leaves the list empty; pairs rejected by IsSupported
            // are skipped, so they never appear in the table.
            var storedValue = field[entity.Index];
            if (storedValue != null && storedValue.Count > 0)
                foreach (DictionaryEntry pair in storedValue)
                {
                    var kv = pair.Key;
                    var vv = pair.Value;
                    if (!BGFieldHashtable.IsSupported(key, value, kv, vv)) continue;
                    dataList.Add(new Entry(kv, vv));
                }
            try
            {
                // Null keys sort first. A failing comparison, for example between keys of
                // different runtime types, is swallowed, and the list may be left unsorted or only
                // partly sorted.
                if (typeof(IComparable).IsAssignableFrom(key.ValueType))
                    dataList.Sort((t1, t2) =>
                    {
                        var v1 = t1.Key == null;
                        var v2 = t2.Key == null;
                        if (v1 && v2) return 0;
                        if (v1) return -1;
                        if (v2) return 1;
                        return ((IComparable) t1.Key).CompareTo(t2.Key);
                    });
            }
            catch
            {
            }

            // The provider returns the entries of the current page and is invoked once here so the
            // first page is ready.
            Provider = () => pager.Filter(dataList);
            Provider.Invoke();

            //columns
            Add(new Column("key") {GetWidth = () => 150, Gui = (coloredEntry, vc) => keyEditor.Gui(vc, coloredEntry)}, -1);
            Add(new Column("value") {GetWidth = () => 150, Gui = (coloredEntry, vc) => valueEditor.Gui(vc, coloredEntry)}, -1);
            // The remove button marks the table modified and drops the entry; ExitGUI then ends
            // the current GUI pass, because the row list changed while it was being laid out.
            Add(new Column(BGUtil.Empty) {IsServiceColumn = true, GetWidth = () => BGEditorUtility.MinRowHeight, Gui = (coloredEntry, vc) =>
            {
                if (!GUILayout.Button("", BGStyle.RemoveNullableLB, vc.Options)) return;
                modified = true;
                dataList.Remove(coloredEntry);
                GUIUtility.ExitGUI();
            }}, -1);
            
            // New rows get a default key and value from GetNewValue.
            OnAdd = () =>
            {
                modified = true;
                var coloredEntry = new Entry(GetNewValue(key), GetNewValue(value));
                dataList.Add(coloredEntry);
            };
        }

        protected override void OnHeaderDraw() => BGEditorUtility.Horizontal(OnHeader);

        private void OnHeader()
        {
            // The label names the mode the button switches to, not the current one.
            if (Button("Edit in " + (BGFieldManagerHashtable.RegularWindow ? "popup" : "window") + " mode",
                    "Switch between editing the values in a popup and in a separate window", 160))
            {
                BGFieldManagerHashtable.RegularWindow = !BGFieldManagerHashtable.RegularWindow;
                manager.ChangeMode(field, entity);
            }

            // Cancel and Save & Close are offered only in window mode.
            if (BGFieldManagerHashtable.RegularWindow)
            {
                if (Button("Cancel", null, 50)) manager.CloseWindowRevert();
                if (Button("Save & Close", null, 80)) manager.CloseWindowSave();
            }
        }

        private bool Button(string name, string t, int width) => GUILayout.Button(new GUIContent(name, t ?? BGUtil.Empty), new GUIStyle(BGStyle.ButtonBack)
        {
            padding = new RectOffset(2, 2, 2, 2)
        }, GUILayout.Width(width), GUILayout.Height(18));
        
        protected override void AdditionalHeader() => BGEditorUtility.Horizontal(new GUIStyle(BGStyle.TableBack) {padding = new RectOffset(0, 0, 1, 1)}, ()=>
        {
            OnHeaderPager();
            GUILayout.FlexibleSpace();
        });

        public override void Gui()
        {
            // If the record or field was deleted while editing, only an error is shown and the
            // table is not drawn.
            if (entity == null || entity.IsDeleted || field == null || field.IsDeleted)
            {
                BGEditorUtility.HelpBox("Sorry, either field or record does not exist any more. Please go back", MessageType.Error);
                return;    
            }
            
            if (BGFieldManagerHashtable.RegularWindow)
                BGEditorUtility.Horizontal(()=>
                {
                    BGEditorUtility.Label("Editing field value: " + field.FullName + " Record: " + BGEditorUtility.GetEntityName(entity));
                });


            base.Gui();
        } 


        /// <summary>
        /// A popup editor is used when the sub-manager implements PopupEditorI, an inlined one
        /// otherwise; getter and setter bind the editor to Entry.Key or Entry.Value.
        /// </summary>
        private BGHashtableFieldEditorA EditorFor(BGField field, Func<Entry, object> getter,
            Action<Entry, object> setter)
        {
            var subManager = BGFieldManagerA.GetManager(field.GetType(), true);
            return subManager is BGFieldManagerA.PopupEditorI?
                (BGHashtableFieldEditorA) new BGHashtableFieldEditorPopup(field, subManager, getter, setter) : new BGHashtableFieldEditorInlined(field, subManager, getter, setter);
        }

        public override void Dispose()
        {
            keyEditor.Dispose();
            valueEditor.Dispose();
        }


        public class Entry
        {
            public object Key;
            public object Value;

            public Entry(object key, object value)
            {
                Key = key;
                Value = value;
            }
        }

        /// <summary>
        /// Value types get their default through Activator (e.g. int gives 0) and string gives an
        /// empty string. Other types need a usable parameterless constructor; otherwise the new
        /// cell starts as null.
        /// </summary>
        private object GetNewValue(BGField field)
        {
            if (field.ValueType.IsValueType) return Activator.CreateInstance(field.ValueType);
            if (field.ValueType == typeof(string)) return BGUtil.Empty;
            try
            {
                return Activator.CreateInstance(field.ValueType);
            }
            catch
            {
                return null;
            }
        }
        
        private void OnHeaderPager() => pager.Gui();
    }
}
