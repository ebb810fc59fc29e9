/*
 * Edits a field whose value references a meta in the repository, using a button and a popup list.
 * The button shows the referenced meta's name, or placeholder text when there is none. Open builds
 * a MetasList of the repository's metas; choosing one stores it on the entity and closes the
 * popup. A text filter narrows the list by case-insensitive substring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using UnityEngine;
using static System.String;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Manager for meta reference field
    /// </summary>
    public class BGFieldManagerMetaReference : BGFieldManagerWithButtonA
    {
        /// <inheritdoc />
        protected override Vector2 PopupSize => new Vector2(300,500);
        
        /// <inheritdoc />
        protected override string GetButtonText(BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var meta = ((BGFieldMetaReference) field)[entity.Index];
            return meta != null ? meta.Name : BGL.eng.Z2526750034114794543();
        }

        /// <inheritdoc />
        protected override bool HasValue(BGField field, BGEntity entity)
        {
            return ((BGFieldMetaReference) field)[entity.Index] != null;
        }

        /// <inheritdoc />
        protected override void PopupGui(BGEntity entity, BGField field)
        {
            var fieldMeta = (BGFieldMetaReference) field;
            BGMetaEntity value = fieldMeta[entity.Index];
            // Selected is synced from the stored value on every pass so the list highlights the
            // current reference.
            list.Selected = value;

            // The handler is attached only once per list. Because Open creates a fresh list, the
            // captured entity is the one the popup was opened for.
            if (list.OnSelect == null)
                list.OnSelect = meta =>
                {
                    fieldMeta[entity.Index] = meta;
                    popup.Close();
                };

            list.Gui();
        }

        /// <inheritdoc />
        public override void Open(BGField field, BGEntity entity)
        {
            base.Open(field, entity);
            // A new list is built on each Open, with its height taken from the popup size.
            list = new MetasList(field.Repo, (int) PopupSize.y);
        }

        /// <inheritdoc />
        protected override void OnClose(EditorWindow popup)
        {
            base.OnClose(popup);
            // The list is dropped on close, so the next Open reads the repository's metas again.
            list = null;
        }

        /// <summary>
        /// Popup list
        /// </summary>
        protected MetasList list;

        protected class MetasList : BGListView<BGMetaEntity>
        {
            private readonly List<BGMetaEntity> all;
            private readonly BGTableFocusController.TransferFocus transferFocus;

            private string filterString;

            /// <summary>
            /// Removes non-matching metas from the stored list for good. It iterates backwards so
            /// RemoveAt never shifts items not yet checked.
            /// </summary>
            internal void Filter(Predicate<BGMetaEntity> filter)
            {
                for (var i = all.Count - 1; i >= 0; i--)
                {
                    var meta = all[i];
                    if (!filter(meta)) all.RemoveAt(i);
                }
            }
            
            public MetasList(BGRepo repo, int height) : base(null, null)
            {
                all = new List<BGMetaEntity>();
                transferFocus = new BGTableFocusController.TransferFocus(true);

                ExitGuiOnSelect = false;
                
                HeightProvider = () => height;
                repo.FindMetas(all);
                // An empty filter returns the stored list itself. Otherwise it returns a new list
                // of metas whose name contains the filter, ignoring case; for example, "ite"
                // matches "Items".
                Provider = () =>
                    string.IsNullOrEmpty(filterString) ? all : all.Where(b => !b.Name.IndexOf(filterString, StringComparison.InvariantCultureIgnoreCase).Equals(-1)).ToList();

            }

            public override void Gui()
            {
                // Sets the list's Selected to null.
                if (BGEditorUtility.Button(BGL.eng.Z6098960127974993688()))
                    Selected = null;

                BGEditorUtility.Horizontal(() =>
                {
                    var labelText = BGL.eng.Z14339757016576516216();
                    GUIStyle style;
                    // The filter label turns red while a filter is active.
                    if (!string.IsNullOrEmpty(filterString))
                    {
                        style = new GUIStyle(BGStyle.Editor_label) {normal = {textColor = Color.red}};
                    }
                    else
                    {
                        style = BGStyle.Editor_label;
                    }

                    GUILayout.Label(labelText, style, GUILayout.Width(60));

                    // The filter text field is wrapped in the focus controller's Start and End
                    // calls.
                    transferFocus.Start();
                    filterString = GUILayout.TextField(filterString, BGStyle.Editor_textField);
                    transferFocus.End();
                });

                base.Gui();
            }
        }
    }
}
