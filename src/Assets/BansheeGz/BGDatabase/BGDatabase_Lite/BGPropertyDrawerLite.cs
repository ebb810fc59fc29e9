/*
 * Draws editor inspectors and tables for BGDatabase objects. BGWithIdEditor shows a BGWithId's Id
 * as an editable string with Copy, Paste, Clear and New Id buttons, and each change is written to
 * both the object's Id and the serialized property so the two agree. BGBindersTable<T> is an
 * abstract base that draws a table of binders owned by a BGDataBinderBatchGo. The constructor
 * builds the columns, and a subclass inserts its own columns through AddColumnsInternal. Gui then
 * draws a header row, one row per binder, optional result lines, and a drop zone that creates a
 * binder from a dragged scene GameObject. Most edits call Undo.RecordObject on the batch binder
 * before they change anything.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

#pragma warning disable 219
#pragma warning disable 414

namespace BansheeGz.BGDatabase.Editor
{

    #region Lite package support

    /// <summary>
    /// The true argument also applies this inspector to classes derived from BGWithId.
    /// </summary>
    [CustomEditor(typeof(BGWithId), true)]
    public class BGWithIdEditor : UnityEditor.Editor
    {
        private void OnEnable()
        {
        }

        public override void OnInspectorGUI()
        {
            // Update comes first so the property shows the object's current state, and
            // ApplyModifiedProperties at the end writes the property edits back.
            serializedObject.Update();
            SerializedProperty id = serializedObject.FindProperty(nameof(BGWithId.Id));
            BGWithId t = (BGWithId) target;


            //show help and actions
            if (t.Id.IsEmpty) BGEditorUtility.HelpBox("Id is not set", MessageType.Error);

            BGEditorUtility.Horizontal(() =>
            {
                string oldValue = id.stringValue;
                EditorGUILayout.PropertyField(id);
                // Only a changed string is parsed again, so an unchanged field does not build a
                // new BGId on every repaint.
                if (!string.Equals(oldValue, id.stringValue))
                {
                    try
                    {
                        t.Id = new BGId(id.stringValue);
                    }
                    catch
                    {
                        // Text that BGId's constructor rejects resets the Id to Empty instead of
                        // throwing, so the "Id is not set" error box appears on the next repaint.
                        t.Id = BGId.Empty;
                    }
                }
            });

            BGEditorUtility.Horizontal(() =>
            {
                // Paste runs without a prompt, while Clear and New Id both ask for confirmation
                // first.
                if (GUILayout.Button("Copy", BGStyle.Button)) BGEditorUtility.CopyToClipboard(t.Id.ToString());
                if (GUILayout.Button("Paste", BGStyle.Button)) Paste(t, id);
                if (GUILayout.Button("Clear", BGStyle.Button)) Clear(t, id);

                if (GUILayout.Button("New Id", BGStyle.Button))
                    if (BGEditorUtility.Confirm("Generate new Id?"))
                        Generate(t, id);
            });

            serializedObject.ApplyModifiedProperties();
        }

        /// <summary>
        /// The object's Id and the serialized string are both reset inside the confirmation
        /// callback, so the two stay in step.
        /// </summary>
        private void Clear(BGWithId t, SerializedProperty id)
        {
            BGEditorUtility.Confirm("Clear Id?", () =>
                {
                    t.Id = BGId.Empty;
                    id.stringValue = BGId.Empty.ToString();
                });
        }

        private void Paste(BGWithId t, SerializedProperty id)
        {
            //get value
            string idValue = BGEditorUtility.GetClipboardValue();
            // The result is checked with IsEmpty below, and the ExitIf message includes the
            // clipboard text, or "<empty>" when there is none.
            BGId newId = BGId.Parse(idValue);
            //exit if empty
            BGEditorUtility.ExitIf(newId.IsEmpty, "Your clipboard is not containing Id to paste: "
                                                  + (string.IsNullOrEmpty(idValue) ? "<empty>" : idValue) + ". ");

            t.Id = newId;
            id.stringValue = newId.ToString();
        }


        /// <summary>
        /// Assigns a fresh Id, then copies its string form into the serialized property.
        /// </summary>
        private static void Generate(BGWithId t, SerializedProperty id)
        {
            t.Id = BGId.NewId;
            id.stringValue = t.Id.ToString();
        }
    }

    #endregion

    #region Data Binders support

    /// <summary>
    /// Subclasses provide the value type, the result display, extra columns, and how a binder is
    /// added or deleted, and this base draws the shared columns and the layout.
    /// </summary>
    public abstract class BGBindersTable<T> where T : BGDBA
    {
        protected readonly BGDataBinderBatchGo batchBinder;

        private readonly string header;
        /// <summary>
        /// Called again on each use, so rows follow the batch binder's current list, and a row
        /// index passed to a column callback indexes into this list.
        /// </summary>
        private readonly Func<List<T>> binders;
        /// <summary>
        /// Static, so the icon is loaded at most once for all tables through
        /// BGEditorUtility.Assign.
        /// </summary>
        private static Texture gameObjectIcon;
        private GUIStyle boxStyle;
        private GUIStyle buttonStyle;
        /// <summary>
        /// The Target column's share of the flexible width. The Object column takes 0.2 and
        /// subclass columns take 0.8 minus this value, so the three shares add up to 1. With the
        /// default 0.2, the shares are 0.2, 0.2 and 0.6.
        /// </summary>
        private readonly float targetRatio = 0.2f;

        protected readonly List<Column> columns = new List<Column>();

        protected abstract Type GetValueType(T binder);
        protected abstract void ShowResult(T item, float totalWidth);
        protected abstract void AddColumnsInternal(float availableSpace);
        protected abstract T Add();
        protected abstract void Delete(T binder);

        protected static GUIStyle ErrorStyle
        {
            // A new style is built on every access.
            get { return new GUIStyle(BGStyle.CellLB) {normal = {textColor = Color.red}}; }
        }

        private float AvailableWidth
        {
            get { return EditorGUIUtility.currentViewWidth - BGEditorUtility.MinRowHeight - 2; }
        }

        /// <summary>
        /// AddColumns calls the abstract AddColumnsInternal from here, so it runs before the body
        /// of the derived constructor has assigned anything.
        /// </summary>
        protected BGBindersTable(string header, BGDataBinderBatchGo binder, Func<List<T>> provider,
            float targetRatio = 0.2f)
        {
            this.header = header;
            this.batchBinder = binder;
            this.binders = provider;
            this.targetRatio = targetRatio;

            AddColumns();
        }

        /// <summary>
        /// Columns given MinRowHeight get a fixed width, and columns given a float get a share of
        /// the space that is left. The order here is the order in which the columns are drawn.
        /// </summary>
        private void AddColumns()
        {
            columns.Add(new Column(BGEditorUtility.MinRowHeight, "Delete", "Delete binder", DeleteButton));
            columns.Add(new Column(BGEditorUtility.MinRowHeight, "Is valid", "Is binder valid?", (i, b, o) =>
            {
                string error = binders()[i].Error;
                if (error == null)
                {
                    GUILayout.Label(" ", BGStyle.CellLB, o);
                    return;
                }

                GUILayout.Label(new GUIContent(BGBinaryResources.BGNotValid.Texture, error), BGStyle.CellLB,
                    o);
            }));
            columns.Add(new Column(0.2f, "Object", "Source object", ObjectField));
            columns.Add(new Column(BGEditorUtility.MinRowHeight, "Select", "Select source object", (i, b, o) =>
            {
                GameObject go = b.TargetGameObject;
                if (go == null)
                {
                    GUILayout.Label(" ", BGStyle.CellLB, o);
                    return;
                }

                if (GUILayout.Button("Select", BGStyle.CellButtonLB, o)) Selection.activeGameObject = go;
            }));
            columns.Add(new Column(BGEditorUtility.MinRowHeight, "Private", "Use private fields/properties",
                (i, b, o) =>
                {
                    var value = b.IncludePrivate;
                    // Toggle returns the new state, so a value that differs from the stored one
                    // means a click. The undo step is recorded before the flag flips.
                    if (value != GUILayout.Toggle(value, " ", BGStyle.CellToggleLB, o))
                    {
                        Undo.RecordObject(batchBinder, "Change \"Include private\" flag");
                        b.IncludePrivate = !value;
                    }
                }));
            columns.Add(new Column(targetRatio, "Target", "Target field/property/method/DB column", ValueClass));
            AddColumnsInternal(0.8f - targetRatio);
            columns.Add(new Column(BGEditorUtility.MinRowHeight, "Live", "Live update (in path)",
                FieldOrPropertyLiveUpdate));
        }


        /// <summary>
        /// Copies the chosen target into the binder. A null option clears the path, component and
        /// field name and sets the property flag to false. The path list is cleared and refilled in
        /// place, and no undo step is recorded here.
        /// </summary>
        private void Collect(BGEditorDataBinderTargets.TargetOption to, BGDBA item)
        {
            List<BGDataBinderGoA.PathItem> path = to?.Path, list = item.Path;
            list.Clear();
            if (path != null)
                list.AddRange(path);
            item.TargetComponent = to?.Component;
            item.TargetFieldName = to?.Field;
            item.IsTargetProperty = to != null && to.IsProperty;
        }


        #region Columns

        /*
         * Columns
         */
        public static void GameObjectField(BGDataBinderBatchGo batchBinder, BGDBA binder, GUILayoutOption[] options,
            Action changed)
        {
            // Shows the source object as a ping button, or as an error label when it is missing.
            // Dropping a GameObject on that cell replaces the source.
            GameObject go = binder.TargetGameObject;
            BGEditorUtility.Assign(ref gameObjectIcon, () => EditorGUIUtility.IconContent("GameObject Icon")?.image);

            if (go != null)
            {
                if (GUILayout.Button(new GUIContent(go.name, gameObjectIcon),
                    new GUIStyle(BGStyle.CellButtonLB) {imagePosition = ImagePosition.ImageLeft}, options))
                    EditorGUIUtility.PingObject(go);
            }
            else
            {
                GUILayout.Label("Object is missing", ErrorStyle, options);
            }

            // The drop area is the rect of the button or label just drawn. Objects with an asset
            // path, such as prefab assets, are refused. After the undo record and the assignment,
            // changed runs, and an ExitGUIException from it is swallowed.
            BGEditorUtility.DragArea<GameObject>(GUILayoutUtility.GetLastRect(), o =>
            {
                BGEditorUtility.ExitIf(AssetDatabase.GetAssetPath(o).Length != 0,
                    "Prefab assets aren't allowed as sources");

                Undo.RecordObject(batchBinder, "Set source object");
                binder.TargetGameObject = o;

                if (changed == null) return;
                try
                {
                    changed();
                }
                catch (ExitGUIException)
                {
                    // normal flow
                }
            });
        }

        /// <summary>
        /// The target type depends on the binder kind: BGDBField uses FieldType, BGDBGraph uses
        /// TargetType and BGDBTemplate uses string. Any other kind throws.
        /// </summary>
        private static BGEditorDataBinderTargets CreateTargetOptions(BGDBA binder)
        {
            //create
            var targetType = binder is BGDBField field
                ? field.FieldType
                : binder is BGDBGraph graph
                    ? graph.TargetType
                    : binder is BGDBTemplate
                        ? typeof(string)
                        : throw new ArgumentOutOfRangeException("Unknown binder type");

            var targets = new BGEditorDataBinderTargets();
            targets.Update(binder.TargetGameObject, targetType, binder.IncludePrivate, binder.TargetComponent,
                binder.TargetFieldName, binder.Path);
            return targets;
        }

        private void DeleteButton(int index, BGDBA item, GUILayoutOption[] options)
        {
            if (GUILayout.Button(" ", BGStyle.RemoveNullableLB, options))
                BGEditorUtility.Confirm("Delete binder?", () =>
                {
                    Undo.RecordObject(batchBinder, "Delete binder");
                    // Deletion itself is left to the subclass, after confirmation and an undo
                    // record on the batch binder.
                    Delete((T) item);
                });
        }

        private void ObjectField(int index, BGDBA item, GUILayoutOption[] options)
        {
            // Dropping a new source object also resets the binder's target through ClearTargets.
            GameObjectField(batchBinder, item, options, () => ClearTargets((T) item));
        }

        private void FieldOrPropertyLiveUpdate(int index, BGDBA item, GUILayoutOption[] options)
        {
            // The toggle is disabled while in play mode.
            using (BGUsingEditor.DisableGUI(Application.isPlaying))
            {
                var value = item.LiveUpdate;
                if (value != GUILayout.Toggle(value, " ", BGStyle.CellToggle, options))
                {
                    Undo.RecordObject(batchBinder, "Change \"live update\" for \"path\" flag");
                    item.LiveUpdate = !value;
                }
            }
        }


        #region Class

        private void ValueClass(int index, BGDBA item, GUILayoutOption[] options)
        {
            // Shows one of three states: the object is missing, the value class is missing, or a
            // button that opens the target menu.
            Type clazz = GetValueType((T) item);
            if (item.TargetGameObject == null)
            {
                GUILayout.Label("Object is missing", ErrorStyle, options);
            }
            else if (clazz == null)
            {
                GUILayout.Label("Target class is missing", ErrorStyle, options);
            }
            else
            {
                // With no target member set, the button shows "<not selected>" in the invalid
                // style. A choice made in the dropdown is written back through Collect.
                bool notSet = item.TargetAsMember == null;
                if (GUILayout.Button(
                    notSet ? new GUIContent("<not selected>") : new GUIContent(item.TargetAsString, item.TargetAsString),
                    notSet ? BGStyle.CellButtonInvalidLB : BGStyle.CellButtonLB, options
                ))
                    CreateTargetOptions(item).ShowAsDropDownMenu(to => Collect(to, item));
            }
        }

        #endregion

        #endregion

        public void Gui()
        {
            // Fixed widths are subtracted first, and ratio columns split what is left. For
            // example, with 500 available and 120 fixed, an Object column at 0.2 gets 0.2 × 380 =
            // 76.
            float width = AvailableWidth;
            float columnsWidth = width;
            foreach (var column in columns)
                if (column.Width > 0)
                    columnsWidth -= column.Width;


            // The options built for the headers are reused for every row, so each cell lines up
            // with its header. Only the last header uses the style without the LTB suffix.
            List<GUILayoutOption[]> columnOptions = new List<GUILayoutOption[]>();
            BGEditorUtility.Horizontal(() =>
            {
                for (var i = 0; i < columns.Count; i++)
                {
                    Column column = columns[i];
                    GUILayoutOption[] option = BGEditorUtility.GetOptions(
                        column.Width > 0 ? column.Width : column.WidthRatio * columnsWidth,
                        BGEditorUtility.MinRowHeight);
                    columnOptions.Add(option);
                    GUILayout.Label(column.Header,
                        i == columns.Count - 1 ? BGStyle.CellHeader : BGStyle.CellHeaderLTB, option);
                }
            });

            List<T> valueBinders = binders();
            // When results are shown, each row gets a full-width line below it: the binder's error
            // if it has one, otherwise the subclass's ShowResult.
            var showResults = batchBinder.ShowResults;
            for (var i = 0; i < valueBinders.Count; i++)
            {
                T item = valueBinders[i];

                BGEditorUtility.Horizontal(() =>
                {
                    for (var j = 0; j < columns.Count; j++)
                        columns[j].ItemGui(i, item, columnOptions[j]);
                });

                //results
                if (showResults)
                {
                    string error = item.Error;
                    if (error != null)
                        GUILayout.Label(error, ErrorStyle, BGEditorUtility.GetOptions(width,
                            BGEditorUtility.MinRowHeight));
                    else
                        ShowResult(item, width);
                }
            }
            AddItemDragNDrop();
        }


        public void AddItemDragNDrop()
        {
            BGEditorUtility.Assign(ref buttonStyle,
                () => new GUIStyle(BGStyle.TableName) {fixedWidth = 0, stretchWidth = true});


            // A 16-pixel-high box stretched across the width, which serves both as the icon area
            // and as the drop target.
            Rect boxRect = GUILayoutUtility.GetRect(0, 16, GUILayout.ExpandWidth(true));
            GUI.Box(boxRect, "", buttonStyle);

            Texture2D icon = BGBinaryResources.BGDragHere.Texture;
            var r = new Rect(boxRect);
            // Centres the icon when the box is wider than it. For example, a 300-wide box and a
            // 100-wide icon give an offset of 100 and a width of 100. A narrower box leaves the
            // rect unchanged, so the icon fills it.
            if (r.width > icon.width)
            {
                float dif = r.width - icon.width;
                r.x += (dif) * 0.5f;
                r.width = icon.width;
            }

            GUI.DrawTexture(r, icon);

            BGEditorUtility.DragArea<GameObject>(boxRect, o =>
            {
                BGEditorUtility.ExitIf(AssetDatabase.GetAssetPath(o).Length != 0,
                    "Prefab assets aren't allowed as sources");

                Undo.RecordObject(batchBinder, "Add new item");
                // Each accepted drop records an undo step, creates a binder through the subclass,
                // and sets the dropped object as its source.
                Add().TargetGameObject = o;
            });
        }

        /// <summary>
        /// A column has either a fixed pixel width from the int constructor or a width ratio from
        /// the float constructor. Gui uses the width only when it is positive and otherwise falls
        /// back to the ratio.
        /// </summary>
        protected class Column
        {
            private readonly GUIContent header;

            public System.Action<int, BGDBA, GUILayoutOption[]> ItemGui;

            public GUIContent Header => header;

            private readonly float widthRatio;
            public float WidthRatio => widthRatio;

            private readonly int width;
            public int Width => width;

            private Column(string name, string tooltip, Action<int, BGDBA, GUILayoutOption[]> ItemGui)
            {
                header = new GUIContent(name, tooltip);
                this.ItemGui = ItemGui;
            }

            public Column(float widthRatio, string name, string tooltip, Action<int, BGDBA, GUILayoutOption[]> ItemGui)
                : this(name, tooltip, ItemGui)
            {
                this.widthRatio = widthRatio;
            }

            public Column(int width, string name, string tooltip, Action<int, BGDBA, GUILayoutOption[]> ItemGui) :
                this(name, tooltip, ItemGui)
            {
                this.width = width;
            }
        }

        /// <summary>
        /// Resets the flags and the target together. Subclasses can override it to reset their own
        /// state too.
        /// </summary>
        protected virtual void ClearAll(T item)
        {
            item.IncludePrivate = false;
            item.LiveUpdate = false;
            ClearTargets(item);
        }

        /// <summary>
        /// Clears the component, field name, property flag and path, but keeps the source
        /// GameObject.
        /// </summary>
        protected void ClearTargets(T item)
        {
            item.TargetComponent = null;
            item.TargetFieldName = null;
            item.IsTargetProperty = false;
            item.Path.Clear();
        }
    }

    #endregion
}
