/*
 * Draws and edits a field whose per-entity value is a list of ids that link to scene objects
 * carrying a BGWithId component. The table cell is a button showing how many ids are stored and
 * how many objects they currently resolve to. Dropping GameObjects onto the button appends their
 * ids, and clicking it opens a popup. The popup's MenuData switches between a list of stored ids
 * and a list of objects found for one id, animating the switch with a wizard transition. Every
 * change goes through SetStoredValue, which writes the list back and then raises the change event.
 */
using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerReferenceListMV : BGFieldManagerA
    {

        private const int PopupWidth = 340;
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity,
            BGFieldViewContext fieldContext)
        {
            var field1 = (BGFieldReferenceListMV)field;

            var storedValue = field1.GetStoredValue(entity.Index);
            // all holds the objects the stored ids resolve to; the button label uses both counts,
            // for example 3 stored ids with 2 resolved objects.
            var all = field1[entity.Index];
            var j = storedValue?.Count ?? 0;
            var i = all?.Count ?? 0;
            var clicked = GUILayout.Button(string.Format(va.apa.og(), j, i),
                fieldContext.Last ? BGStyle.CellButton : BGStyle.CellButtonLB, fieldContext.Options);
            // The drop area covers the button just drawn, so GetLastRect has to be read right
            // after the button call.
            BGEditorUtility.DragAreaMulti<GameObject>(GUILayoutUtility.GetLastRect(),
                gameObjects => { OnDrop(entity, field1, gameObjects); });
            // The drop area is set up before this return, so dragging onto the cell works without
            // a click.
            if (!clicked) return;
            var menu = new MenuData(field1, entity);
            BGPopup.Popup(va.apa.oH(), 340f, 300f, menu.Gui,
                null, null, null);
        }

        private static void OnDrop(BGEntity entity, BGFieldReferenceListMV fieldReferenceListMv, List<GameObject> go)
        {
            // A null stored value starts a new list, so the first drop creates the value.
            var list = fieldReferenceListMv.GetStoredValue(entity.Index) ?? new List<BGId>();
            foreach (var gameObject1 in go)
            {
                // An object without a BGWithId gets one through Undo, so the addition can be
                // undone, along with a fresh id; otherwise the id of its first BGWithId is used.
                // Ids already in the list are skipped, so dropping the same object twice adds it
                // once.
                var list1 = gameObject1.GetComponents<BGWithId>();
                if (list1 == null || list1.Length == 0)
                {
                    var bGWithId = (BGWithId)Undo.AddComponent(gameObject1, typeof(BGWithId));
                    bGWithId.Id = BGId.NewId;
                    if (!list.Contains(bGWithId.Id)) list.Add(bGWithId.Id);
                }
                else
                {
                    var id = list1[0].Id;
                    if (!list.Contains(id)) list.Add(id);
                }
            }

            // The list is written back once, after all dropped objects have been processed.
            SetStoredValue(entity, fieldReferenceListMv, list);
        }

        private static void SetStoredValue(BGEntity entity, BGFieldReferenceListMV field, List<BGId> value)
        {
            field.SetStoredValue(entity.Index, value);
            // The event is raised after the write, so listeners read the new value.
            field.FireValueChanged(entity);
        }


        /// <summary>
        /// Holds the popup's state: which page is shown, the id text typed by the user, the last
        /// error and any running page transition.
        /// </summary>
        private class MenuData
        {
            /// <summary>
            /// Static and reassigned on every Gui call, so ShowList and ShowFound can hand the
            /// popup being drawn to the transition.
            /// </summary>
            public static BGPopup CurrentPopup;
            public readonly BGFieldReferenceListMV Field;
            public readonly BGEntity Entity;
            private readonly ListView listView;

            private FoundGosList foundList;

            private string idText;
            private string error;

            private BGWizardTransition transition;

            private bool showingFound;

            public MenuData(BGFieldReferenceListMV fieldReferenceListMv, BGEntity entity)
            {
                Field = fieldReferenceListMv;
                Entity = entity;
                listView = new ListView(this);
            }

            /// <summary>
            /// While a transition runs, it draws both pages itself. It is dropped only on a repaint
            /// event after it has ended, and ExitGui then abandons the rest of this GUI pass, so
            /// the next pass starts on the plain page.
            /// </summary>
            public void Gui(BGPopup popup)
            {
                CurrentPopup = popup;

                if (transition != null)
                {
                    transition.Gui();
                    if (!transition.Ended || !BGEditorUtility.EventIsRepaint) return;
                    transition = null;
                    BGEditorUtility.ExitGui();
                }
                else if (showingFound)
                {
                    FoundGui();
                }
                else
                {
                    ListGui();
                }
            }

            public void ShowList()
            {
                showingFound = false;
                transition = new BGWizardTransition(ListGui, FoundGui, true, () => 340f, CurrentPopup);
            }

            /// <summary>
            /// The found list is built before the switch because FoundGui reads foundList; the two
            /// Show methods differ only in the page flag and the transition's direction argument.
            /// </summary>
            public void ShowFound(BGId id)
            {
                foundList = new FoundGosList(id);
                showingFound = true;
                transition = new BGWizardTransition(ListGui, FoundGui, false, () => 340f, CurrentPopup);
            }

            private void ListGui()
            {
                BGEditorUtility.Horizontal(AddIdGui);
                if (error != null) GUILayout.Label(error, BGStyle.Attention);
                listView.Gui();
            }

            /// <summary>
            /// Relies on foundList, which ShowFound sets before this page is shown.
            /// </summary>
            private void FoundGui()
            {
                if (GUILayout.Button(va.apa.Nu(), BGStyle.Button)) ShowList();
                foundList.Gui();
            }

            private void AddIdGui()
            {
                idText = EditorGUILayout.TextField(idText, BGStyle.Editor_textField);

                if (!GUILayout.Button(va.apa.QJ(), BGStyle.Button, GUILayout.Width(40))) return;

                // The previous error is cleared on each click, so a message lasts only until the
                // next attempt.
                error = null;
                if (!BGId.TryParse(idText, out var r))
                {
                    error = va.apa.rQ();
                    return;
                }


                var storedValue = Field.GetStoredValue(Entity.Index) ?? new List<BGId>();
                // An id already in the list is rejected with an error instead of being added
                // twice.
                if (!storedValue.Find(a1 => a1 == r).IsEmpty)
                {
                    error = va.apa.rq();
                    return;
                }

                storedValue.Add(r);
                SetStoredValue(Entity, Field, storedValue);
                // The table rows are rebuilt so the new id shows at once.
                listView.Refresh();
            }
        }


        private partial class FoundGosList : BGListView<BGWithId>
        {
            /// <summary>
            /// Each found object is drawn as a button with its name; clicking it pings the object
            /// in the hierarchy.
            /// </summary>
            protected override void ItemUi(BGWithId item, GUIStyle guiStyle, bool isCurrent)
            {
                if (!GUILayout.Button(new GUIContent(item.gameObject.name, va.apa.rr()),
                        BGStyle.CellButton, GUILayout.Height(BGEditorUtility.MinRowHeight))) return;
                EditorGUIUtility.PingObject(item.gameObject);
            }
        }


        private partial class ListView : BGTableView<RowData>
        {
            private static readonly GUIContent pingContent = new GUIContent(va.apa.rs(), va.apa.rt());
            private readonly BGFieldReferenceListMV field;

            private readonly int entityIndex;

            private static BGEditorUtility.EditorFloatingEffect floatingEffect;

            public override void Gui()
            {
                base.Gui();
                floatingEffect?.Process();
            }

            /// <summary>
            /// Rebuilds one row per stored id, with the number of BGWithId objects currently found
            /// for it (zero when none are returned), then replaces Provider with a closure over the
            /// new rows.
            /// </summary>
            public void Refresh()
            {
                var storedValue = field.GetStoredValue(entityIndex);

                var list = new List<RowData>();

                if (storedValue != null)
                    foreach (var bGId in storedValue)
                    {
                        var all = BGWithId.GetAll(bGId);
                        list.Add(new RowData(bGId, all?.Count ?? 0));
                    }

                Provider = () => list;
            }

            private class NameColumn : Column
            {
                private static readonly GUIContent infoContent = new GUIContent(va.apa.aa(), va.apa.UN());

                public NameColumn() : base(va.apa.Um())
                {
                    // The name column has a fixed width of 220.
                    GetWidth = () => 220f;
                    UseGuiMethod = true;
                }
            }
        }

        /// <summary>
        /// One table row: a stored id and how many objects use it.
        /// </summary>
        private class RowData
        {
            public readonly BGId Id;
            public readonly int Uses;

            public RowData(BGId id, int uses)
            {
                Id = id;
                Uses = uses;
            }
        }
    }
}
