/*
 * Unity editor code for an entity table. The id column draws each entity id as a label and tracks
 * press, release and drag itself, so it can tell clicks from drag-and-drop. A click opens a
 * context menu that can open, insert, reorder, copy, paste or duplicate entities, and attach
 * components to selected GameObjects. The insert, move, swap, paste and duplicate actions set
 * RemoveHotControlRequest and raise DataChanged. copiedEntityId persists between menu openings,
 * and pressedEntityId with dragStarted persist between GUI events. The field column draws a cell
 * with a custom or standard renderer, then runs protection, highlighting and shortcut passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BansheeGz.BGDatabase;
using UnityEditor;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGColumnEntityIdWithMenu : BGTableView<BGEntity>.ColumnIdWithMenu
    {
        private readonly MenuOption[] menuOptions;
        private readonly BGTableEntities table;
        private readonly bool supportDuplication;
        /// <summary>
        /// Set by Copy and read by Paste, so a copy survives until the menu is opened again for any
        /// row of this column; empty means nothing has been copied yet.
        /// </summary>
        private BGId copiedEntityId;
        /// <summary>
        /// Id of the row whose button took the last MouseDown; empty when no button is held, and
        /// only that row reacts to MouseUp, MouseDrag and drag-end events.
        /// </summary>
        private BGId pressedEntityId;
        /// <summary>
        /// Keeps StartDrag to a single call per press; reset whenever the press ends.
        /// </summary>
        private bool dragStarted;

        public event Action DataChanged;

        protected override string Tooltip => "Entity id. Click for the context menu, drag to drop the entity";

        public BGColumnEntityIdWithMenu(BGTableEntities table, BGMetaEntity meta, MenuOption[] menuOptions, bool supportDuplication) : base(meta, table.Window)
        {
            this.table = table;
            this.menuOptions = menuOptions;
            this.supportDuplication = supportDuplication;
        }

        protected override void AddMenuItems(BGId val, Vector2 mousePos, GenericMenu menu)
        {
            // An id that no longer resolves in Meta yields null, and then none of this method's
            // items are added.
            var entity = Meta[val];
            if (entity == null) return;

            menu.AddItem(new GUIContent("Open in window"), false, o => BGEntityEditWindow.OpenWindow(entity), null);
            menu.AddSeparator("");
            if (!Meta.IsManagingItsOwnEntities)
            {
                menu.AddItem(new GUIContent("Insert/Before"), false, o =>
                {
                    var newEntity = Meta.NewEntity();
                    // NewEntity is taken to append at the end, so the new row is moved into the
                    // clicked row's index and the clicked row shifts down by one.
                    Meta.MoveEntities(newEntity.Index, entity.Index, 1);
                    table.LastEditRequestEntityId = newEntity.Id;
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
                menu.AddItem(new GUIContent("Insert/After"), false, o =>
                {
                    var newEntity = Meta.NewEntity();
                    // Count already includes the new row, so Count - 2 is the index the clicked
                    // row had as the last row; the new row then already sits after it. With 5 rows
                    // and index 4 clicked, count becomes 6, 4 == 4, and no move is made; with
                    // index 1, the new row moves from 5 to 2.
                    if (entity.Index != Meta.CountEntities - 2) Meta.MoveEntities(newEntity.Index, entity.Index + 1, 1);
                    table.LastEditRequestEntityId = newEntity.Id;
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
            }

            menu.AddSeparator("");
            if (entity.Index > 0)
            {
                menu.AddItem(new GUIContent("Move/Up"), false, o =>
                {
                    Meta.SwapEntities(entity.Index, entity.Index - 1);
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
            }
            else menu.AddDisabledItem(new GUIContent("Move/Up"));

            if (entity.Index < Meta.CountEntities - 1)
            {
                menu.AddItem(new GUIContent("Move/Down"), false, o =>
                {
                    Meta.SwapEntities(entity.Index, entity.Index + 1);
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
            }
            else menu.AddDisabledItem(new GUIContent("Move/Down"));

            menu.AddItem(new GUIContent("Move/To index.."), false, o => ShowMovePopup(entity, mousePos), null);
            menu.AddItem(new GUIContent("Move/Swap with.."), false, o => ShowSwapPopup(entity, mousePos), null);

            if (supportDuplication)
            {
                menu.AddSeparator("");
                menu.AddItem(new GUIContent("Copy"), false, o => copiedEntityId = val, null);
                menu.AddItem(new GUIContent("Paste"), false, o =>
                {
                    // Paste needs an earlier Copy in this column, and the copied id must still
                    // resolve in Meta; each condition goes to ExitIf with its message.
                    BGEditorUtility.ExitIf(copiedEntityId.IsEmpty, "Nothing to paste, copy an entity first");
                    var copiedEntity = Meta[copiedEntityId];
                    BGEditorUtility.ExitIf(copiedEntity == null, "Copied entity is not found");
                    var targetIndex = entity.Index + 1;
                    var newEntity = copiedEntity.Duplicate();
                    // As with Insert/After, the duplicate is taken to land at the end. With 5 rows
                    // and paste after index 4, target 5 is not below 5 and no move happens; after
                    // index 1, target 2 is below 5, so the copy moves from 5 to 2.
                    if (targetIndex < Meta.CountEntities - 1) Meta.MoveEntities(newEntity.Index, targetIndex, 1);
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
                menu.AddItem(new GUIContent("Duplicate"), false, o =>
                {
                    var newEntity = entity.Duplicate();
                    if (entity.Index != Meta.CountEntities - 2) Meta.MoveEntities(newEntity.Index, entity.Index + 1, 1);
                    table.LastEditRequestEntityId = newEntity.Id;
                    RemoveHotControlRequest = true;
                    FireDataChanged();
                }, null);
            }

            menu.AddSeparator("");
            // A null selection counts as zero, which turns every attach item below into a disabled
            // "No selected GameObjects" entry.
            var countGameObjects = Selection.gameObjects?.Length ?? 0;
            AddGameObjectsMenuItem(menu, countGameObjects, "Attach BGEntityGo", gameObject =>
            {
                var entityGo = gameObject.GetComponent<BGEntityGo>();
                if (entityGo != null)
                {
                    // GetComponent<BGEntityGo> also returns subclasses, so an object carrying a
                    // derived component is logged and skipped rather than rebound.
                    if (entityGo.GetType() != typeof(BGEntityGo))
                    {
                        Debug.Log("Can not attach BGEntityGo to " + gameObject.name + ": " + string.Format("it already has a component of type {0}", entityGo.GetType()));
                        return;
                    }
                }
                else entityGo = Undo.AddComponent<BGEntityGo>(gameObject);

                entityGo.Entity = entity;
                EditorUtility.SetDirty(gameObject);
            });
            AddGameObjectsMenuItem(menu, countGameObjects, "Attach BGDataBinderFieldGo", gameObject =>
            {
                var binder = gameObject.GetComponent<BGDataBinderFieldGo>();
                if (binder == null) binder = Undo.AddComponent<BGDataBinderFieldGo>(gameObject);
                binder.Meta = Meta;
                binder.Entity = entity;
                EditorUtility.SetDirty(gameObject);
            });

            var className = BGSettingsEditor.Model.CodeGenMonoBehaviorClasses.GetMetaClassNameWithPackage(Meta.Name);
            var generatedType = BGUtil.GetType(className);
            if (generatedType != null && typeof(BGEntityGo).IsAssignableFrom(generatedType))
            {
                menu.AddSeparator("");
                AddGameObjectsMenuItem(menu, countGameObjects, "Attach " + generatedType.Name + " (generated)", gameObject =>
                {
                    var entityGo = gameObject.GetComponent(generatedType) as BGEntityGo;
                    if (entityGo == null) entityGo = (BGEntityGo)Undo.AddComponent(gameObject, generatedType);
                    entityGo.Entity = entity;
                    EditorUtility.SetDirty(gameObject);
                });
            }

            if (menuOptions != null && menuOptions.Length != 0)
            {
                menu.AddSeparator("");
                foreach (var option in menuOptions)
                {
                    // foreach gives each iteration its own option variable, so each item calls its
                    // own action with the clicked id.
                    menu.AddItem(option.Content, false, o => option.Action(val), null);
                }
            }

            BGEditorUtility.AddMenuItems<BGMenuItemEntity, BGEntity>(menu, true, entity);
        }

        private void ShowMovePopup(BGEntity entity, Vector2 mousePos)
        {
            // Captured by the popup closure, so the typed index survives across the GUI passes
            // that redraw the popup.
            var targetIndex = 0;
            var transferFocus = new BGTableFocusController.TransferFocus(true);
            BGPopup.Popup("Move to index", 300f, 100f, popup =>
            {
                transferFocus.Start();
                targetIndex = EditorGUILayout.IntField("Index (0-" + (Meta.CountEntities - 1) + ")", targetIndex, BGStyle.Editor_textField);
                transferFocus.End();
                // Every GUI pass before the button is pressed returns here without changing data.
                if (!BGEditorUtility.Button("Move", 100)) return;

                // A same-index request or one outside 0..Count-1 goes to CloseIf with a message
                // before the move. With 10 rows, 10 and -1 fall outside.
                popup.CloseIf(targetIndex == entity.Index, "Entity is already at index {0}", targetIndex);
                popup.CloseIf(targetIndex < 0 || targetIndex >= Meta.CountEntities, "Index should be between 0 and {0}", Meta.CountEntities - 1);
                Meta.MoveEntities(entity.Index, targetIndex, 1);
                RemoveHotControlRequest = true;
                FireDataChanged();
                popup.Close();
            }, null, () => mousePos, null);
        }

        private void ShowSwapPopup(BGEntity entity, Vector2 mousePos)
        {
            // Same captured-state pattern as ShowMovePopup; only the final call differs.
            var targetIndex = 0;
            var transferFocus = new BGTableFocusController.TransferFocus(true);
            BGPopup.Popup("Swap with", 300f, 100f, popup =>
            {
                transferFocus.Start();
                targetIndex = EditorGUILayout.IntField("Swap with index (0-" + (entity.Meta.CountEntities - 1) + ")", targetIndex, BGStyle.Editor_textField);
                transferFocus.End();
                if (!BGEditorUtility.Button("Swap", 100)) return;

                popup.CloseIf(targetIndex == entity.Index, "Entity is already at index {0}", targetIndex);
                popup.CloseIf(targetIndex < 0 || targetIndex >= Meta.CountEntities, "Index should be between 0 and {0}", Meta.CountEntities - 1);
                Meta.SwapEntities(entity.Index, targetIndex);
                RemoveHotControlRequest = true;
                FireDataChanged();
                popup.Close();
            }, null, () => mousePos, null);
        }

        private void AddGameObjectsMenuItem(GenericMenu menu, int countGameObjects, string name, Action<GameObject> action)
        {
            // With no selection, the item appears disabled under a separate submenu, and no action
            // is wired.
            if (countGameObjects == 0)
            {
                menu.AddDisabledItem(new GUIContent("No selected GameObjects/" + name));
                return;
            }

            menu.AddItem(new GUIContent(string.Format("Selected GameObjects ({0})/{1}", countGameObjects, name)), false, o =>
            {
                // The selection is read again when the item is clicked, not when the menu is
                // built. All objects are recorded for undo first, and only then does a second pass
                // apply the action to each.
                var gameObjects = new List<GameObject>();
                BGTableEntities.ForEachSelectedObject(gameObject => gameObjects.Add(gameObject));
                Object[] objects = gameObjects.ToArray();
                Undo.RecordObjects(objects, "Attach component");
                BGTableEntities.ForEachSelectedObject(action);
            }, null);
        }

        private void FireDataChanged()
        {
            // Raising with no subscribers does nothing.
            DataChanged?.Invoke();
        }

        protected override bool ShowButton(Rect buttonRect, GUIContent buttonContent, BGMetaEntity metaEntity, BGId entityId, BGFieldViewContext fieldViewContext)
        {
            var mouseOver = buttonRect.Contains(Event.current.mousePosition);
            var style = BGStyle.CellEntityId;
            // The pressed look shows only while the pointer is still over the held button. It is
            // built on a copy so the shared CellEntityId style is not changed.
            if (pressedEntityId == entityId && mouseOver)
            {
                style = new GUIStyle(style) { normal = { background = style.active.background, textColor = style.active.textColor } };
            }

            GUI.Label(buttonRect, buttonContent, style);

            var clicked = false;
            // With nothing held, a MouseDown over this button claims it, and ExitGUI ends the
            // current GUI pass at once.
            if (pressedEntityId.IsEmpty)
            {
                if (mouseOver && Event.current.type == EventType.MouseDown)
                {
                    pressedEntityId = entityId;
                    GUIUtility.ExitGUI();
                }
            }
            else if (entityId == pressedEntityId)
            {
                switch (Event.current.type)
                {
                    case EventType.MouseUp:
                        // A release counts as a click only over the same button; releasing
                        // elsewhere still clears the press.
                        if (mouseOver) clicked = true;
                        pressedEntityId = BGId.Empty;
                        dragStarted = false;
                        break;
                    case EventType.MouseDrag:
                        // A drag starts only once per press, and only while the pointer is still
                        // over the button.
                        if (mouseOver && !dragStarted)
                        {
                            dragStarted = true;
                            BGEntityDragNDrop.StartDrag(metaEntity.GetEntity(entityId));
                        }

                        break;
                    case EventType.DragPerform:
                    // When a drag ends, by drop or exit, the press state is cleared with no click,
                    // and the GUI pass stops.
                    case EventType.DragExited:
                        pressedEntityId = BGId.Empty;
                        dragStarted = false;
                        GUIUtility.ExitGUI();
                        break;
                }
            }

            // True only on the MouseUp that completes a press on this same row.
            return clicked;
        }

        /// <summary>
        /// Pairs a menu label with a callback that receives the clicked entity id; the items are
        /// added after the built-in ones.
        /// </summary>
        public class MenuOption
        {
            public readonly GUIContent Content;
            public readonly Action<BGId> Action;

            public MenuOption(GUIContent content, Action<BGId> action)
            {
                Content = content;
                Action = action;
            }
        }
    }

    public partial class BGColumnField : BGTableView<BGEntity>.Column, BGFieldColumnI, BGEntitiesColumnI
    {
        protected readonly BGField field;
        protected readonly BGDataProtectionUI protectionUi;
        protected readonly BGFieldManagerA editor;
        protected readonly BGEntityColumnRenderer renderer;
        protected readonly BGEntityViewContext entityContext;
        private readonly BGTableShortCutsController shortCutsController;
        private readonly bool rendererReadOnly;
        private readonly BGKeyboardNavigationHolder keyboardNavigationHolder;
        private readonly BGCustomCellRenderer customRenderer;
        /// <summary>
        /// When false, the custom renderer is never consulted and the standard renderer always
        /// draws.
        /// </summary>
        private readonly bool entityIdCustomRendererOn;
        /// <summary>
        /// May be null; highlighting is then skipped.
        /// </summary>
        public BGTableEntityRowHighlighter rowHighLighter;
        private readonly string columnId;

        public BGField Field => field;

        public string ColumnId => columnId;

        /// <summary>
        /// The custom renderer comes first if enabled; when it declines or is disabled, the
        /// standard renderer edits the cell. Protection, highlight and shortcut passes run either
        /// way.
        /// </summary>
        public override void OnGui(BGEntity row, BGFieldViewContext context)
        {
            // try custom renderer first
            if (!entityIdCustomRendererOn || !customRenderer.Render(field, row, context))
            {
                // Navigation Before/After hooks wrap Edit only for renderers that can take
                // keyboard focus.
                if (renderer.CanReceiveKeyboardFocus)
                    keyboardNavigationHolder.KeyboardNavigation?.Before(field, row);
                // A read-only renderer still draws, but with GUI input disabled.
                using (BGUsingEditor.DisableGUI(rendererReadOnly))
                {
                    renderer.Edit(entityContext, field, row, context);
                }

                if (renderer.CanReceiveKeyboardFocus)
                    keyboardNavigationHolder.KeyboardNavigation?.After(field, row);
            }

            protectionUi.ProcessCell(field, row, context);
            rowHighLighter?.FieldPostProcess(row, context, this);
            shortCutsController?.Process(context, field, row);
        }
    }
}
