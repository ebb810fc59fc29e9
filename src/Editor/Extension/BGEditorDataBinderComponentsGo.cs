/*
 * Draws a custom Unity inspector for BGDataBinderComponentsGo, the binder that writes a database
 * value into a named field or property of components. The inspector has two tabs. The first sets
 * the target: the component class name, the member to write, and the include and exclude tags. The
 * second sets the source, which is an entity field, a text template or a graph, plus the auto
 * update toggle. Each edit records an Undo step on the binder before assigning. Graph edits happen
 * in a separate calc window, and the inspector copies the graph's serialized bytes back into the
 * binder whenever the graph reports a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderComponentsGo))]
    public class BGEditorDataBinderComponentsGo : BGEditorDataBinderGoA
    {
        /// <summary>
        /// Hides the base list with the return types offered for graph mode. GraphTypeSelector maps
        /// stored type codes to positions in this array, so reordering it means the case labels
        /// there must change too.
        /// </summary>
        public new static readonly BGCalcTypeCode[] TypeOptions = {
            BGCalcTypeCodeRegistry.String, 
            BGCalcTypeCodeRegistry.Bool,
            BGCalcTypeCodeRegistry.Int,
            BGCalcTypeCodeRegistry.Float,
            BGCalcTypeCodeRegistry.Object,
            BGCalcTypeCodeRegistry.Long
        };

        /// <summary>
        /// Created lazily on first draw of the source tab and reset in OnDisable, so a re-enabled
        /// inspector builds it again.
        /// </summary>
        private BGButtonGroup sourceTypeGroup;

        /// <summary>
        /// Reinterprets the base class's dataBinderGo as the concrete binder type; the cast through
        /// object avoids a compile-time conversion check.
        /// </summary>
        private BGDataBinderComponentsGo DataBinder=> (BGDataBinderComponentsGo) (object) dataBinderGo;
        
        protected override void OnEnableInternal()
        {
        }

        /// <summary>
        /// Drops the graph subscription added by GraphGen, so a closed inspector no longer writes
        /// graph bytes into the binder.
        /// </summary>
        protected override void OnDisable()
        {
            sourceTypeGroup = null;
            
            var graph = DataBinder.Graph;
            if (graph==null) return;
            
            graph.OnAnyChange -= OnGraphAnyChange;
        }

        public override void OnInspectorGUI()
        {
            // When EnterPlayModeBlock returns true, nothing else is drawn, not even the base
            // inspector.
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            base.OnInspectorGUI();
            BGEditorUtility.UniformStyle(OnInspectorInternal);
        }

        /// <summary>
        /// Invoked by the graph after any edit made in the calc window. It stores Graph.ToBytes()
        /// in GraphContent, so the serialized component keeps the edited graph and the change can
        /// be undone.
        /// </summary>
        private void OnGraphAnyChange()
        {
            if (DataBinder == null) return;

            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Graph");
            DataBinder.GraphContent = DataBinder.Graph.ToBytes();
        }

        private void OnInspectorInternal()
        {
            BGEditorUtility.TabPanel("Target GameObject", OnInspectorTab1);
            BGEditorUtility.TabPanel("Binding source", OnInspectorTab2);
                        
            IgnoreErrors();
        }
        
        
        /// <summary>
        /// The member picker is shown only once the class name resolves to a type, because
        /// FieldMenu reflects over TargetComponentType.
        /// </summary>
        private void OnInspectorTab1()
        {
            BGEditorUtility.TextField(
                "Component class name", 
                DataBinder.TargetComponentClassName, 
                newVal=>
                {
                    Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Component Class Name");
                    DataBinder.TargetComponentClassName= newVal;
                }
            );
            
            if (DataBinder.TargetComponentType==null)
            {
                // An empty name and a name that fails to resolve get different messages; both
                // leave the member picker hidden.
                EditorGUILayout.LabelField("ERROR:", string.IsNullOrEmpty(DataBinder.TargetComponentClassName)
                ? "Please type in a valid class name" : "Can't find type",
                    BGStyle.RedText);
            }
            else
            {
                BGEditorUtility.WithLabel("Binding target", OnInspectorTgtFieldGui);
            }
            
            
            
            BGEditorUtility.TextField(
                "Instance include tag", 
                DataBinder.IncludeTag, 
                newVal=>
                {
                    Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Include Tag");
                    DataBinder.IncludeTag = newVal;
                }
            );
            
            BGEditorUtility.TextField(
                "Instance exclude tag", 
                DataBinder.ExcludeTag, 
                newVal=>
                {
                    Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Exclude Tag");
                    DataBinder.ExcludeTag = newVal;
                }
            );
        }
        
        
        
        /// <summary>
        /// SourceMethod(true) comes from the base class and is drawn above the mode buttons.
        /// </summary>
        private void OnInspectorTab2()
        {
            SourceMethod(true);

            if (sourceTypeGroup == null)
            {
                // The button order Entity, Template, Graph is cast straight to and from
                // DataBinderComponentsSourceType, so it must match the enum's numeric order.
                sourceTypeGroup = new BGButtonGroup(
                    new GUIContent("Mode"),
                    90,
                    new[]
                    {
                        new GUIContent("Entity", "Take the value from an entity field"),
                        new GUIContent("Template", "Build the value from a text template"),
                        new GUIContent("Graph", "Take the value from a graph result")
                    },
                    new[] {70, 70, 70},
                    OnSourceTypeChanged
                );
            }

            // Re-synced from the binder on every draw, so an undo or outside change to SourceType
            // shows up in the buttons.
            sourceTypeGroup.Current = (int) DataBinder.SourceType;
            sourceTypeGroup.Gui();
            switch (DataBinder.SourceType)
            {
                case BGDataBinderComponentsGo.DataBinderComponentsSourceType.Entity:
                    OnInspectorSourceEntity();
                    break;
                case BGDataBinderComponentsGo.DataBinderComponentsSourceType.Template:
                    OnInspectorSourceTemplate();
                    break;
                case BGDataBinderComponentsGo.DataBinderComponentsSourceType.Graph:
                    OnInspectorSourceGraph();
                    break;
                default:
                    // Reached only if SourceType holds a value outside the three handled modes,
                    // for example one set through serialization.
                    throw new ArgumentOutOfRangeException("BGEditorDataBinderComponentsGo: BGButtonGroup");
                
            }
            
            
            // The toggle is read-only while the application is playing.
            using (BGUsingEditor.DisableGUI(Application.isPlaying))
            {
                BGEditorUtility.EditorToggle(
                    "Auto update",
                    DataBinder.LiveUpdate,
                    newVal=>
                    {
                        Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Auto update");
                        DataBinder.LiveUpdate = newVal;
                    }
                );
            }
       
        }

        /// <summary>
        /// Runs after the button group has updated Current, so the new index is read back and cast
        /// to the enum.
        /// </summary>
        private void OnSourceTypeChanged()
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Mode");
            DataBinder.SourceType = (BGDataBinderComponentsGo.DataBinderComponentsSourceType) sourceTypeGroup.Current;
        }

        /// <summary>
        /// Shows the chosen member name, or "[ invalid ]" in the error style when no name is set. A
        /// name that no longer resolves to a member keeps its text but also uses the error style.
        /// </summary>
        private void OnInspectorTgtFieldGui()
        {
            var fieldName = DataBinder.TargetFieldName;
            var invalid = DataBinder.TargetField == null;

            
            if (!GUILayout.Button(
                !invalid ? new GUIContent(fieldName, fieldName) : new GUIContent(fieldName ?? "[ invalid ]"),
                !invalid ? BGStyle.Button : BGStyle.CellButtonInvalid
            )) return;

            // The menu is rebuilt from reflection on every click, so it reflects the component
            // type as it is now.
            var menu = new FieldMenu(
                DataBinder.TargetComponentType
            );
            menu.ShowContext(OnTgtFieldNameChosen);
        }
        

        /// <summary>
        /// A null choice clears the target member name; otherwise only the name is stored and
        /// TargetField is resolved from it by the binder.
        /// </summary>
        private void OnTgtFieldNameChosen(FieldMenu.FieldData data)
        {
            Undo.RecordObject(DataBinder, "Executor: Change Tgt Field");
            if (data == null)
            {
                DataBinder.TargetFieldName = null;
                return;
            }

            DataBinder.TargetFieldName = data.Name;
        }


        
        

        /// <summary>
        /// With no tables there is nothing to choose, so only a warning is shown.
        /// </summary>
        private void OnInspectorSourceEntity()
        {
            if (BGRepo.I.CountMeta == 0)
            {
                BGEditorUtility.HelpBox("There are no tables in the database", MessageType.Warning);
                return;
            }

            EntitySource();

            if (DataBinder.Meta == null)
            {
                EditorGUILayout.LabelField("Field", "Please choose a table first", BGStyle.RedText);
            }
            else
            {
                FieldSource();
            }

            // Without a table, EntityGen cannot run because it calls Meta.GetEntity, so a drop
            // area is shown instead. Dropping an entity sets both the table and the entity.
            if (DataBinder.Meta == null)
            {
                BGEditorUtility.Horizontal(EntityDropArea);
                return;
            }

            BGEditorUtility.Horizontal(EntityGen);
        }

        /// <summary>
        /// The text area is compared with the stored template on every draw. Only a real change
        /// records Undo, stores the text and, in play mode with auto update, rebinds at once.
        /// </summary>
        private void OnInspectorSourceTemplate()
        {
            var template = EditorGUILayout.TextArea(DataBinder.Template, BGStyle.Editor_textArea, GUILayout.MinHeight(44));
            if (template == DataBinder.Template) return;

            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Template");
            DataBinder.Template = template;
            if (DataBinder.LiveUpdate && EditorApplication.isPlaying) DataBinder.Bind();
            // Ends the current GUI pass after the change, so the rest of this frame's layout is
            // not drawn with stale state.
            GUIUtility.ExitGUI();
        }
        
        private void OnInspectorSourceGraph()
        {
            BGEditorUtility.Horizontal(GraphTypeSelector);
            BGEditorUtility.Horizontal(GraphGen);
        }

        private void EntitySource()
        {
             BGEditorUtility.WithLabel(
                "Entity",
                () =>
                {
                    var meta = DataBinder.Meta;
                    var invalidMg = meta == null;
                    if (!GUILayout.Button(
                        !invalidMg ? meta.Name : "[ invalid ]",
                        !invalidMg ? BGStyle.Button : BGStyle.ButtonError
                    )) return;
                    
                    // When the navigation handler consumes the click, the table chooser popup is
                    // not opened.
                    if (BGEntityNavigation.OnNavigationButtonPressed(meta, BGEntityNavigation.EffectOrigin.Inspector)) return;
                   
                    var list = new BGPopupMetaChoser(meta, null);
                    list.OnSelect = data => OnMetaChosen(list, data);

                    BGPopup.Popup(
                        "Meta Chooser",
                        400,
                        500,
                        list.Draw,
                        null,
                        null,
                        null);
                }
            );
        }
        
        private void FieldSource()
        {
             BGEditorUtility.WithLabel(
                "Field",
                () =>
                {
                    // FieldPath is null when no field is set or the stored id no longer resolves;
                    // the button then reads "[ invalid ]".
                    var field = DataBinder.FieldPath;
                    var invalid = field == null;
                    if (!GUILayout.Button(
                        invalid ? "[ invalid ]" : field.PathAsNames,
                        invalid ? BGStyle.ButtonError : BGStyle.Button
                    )) return;
                    

                    var list = new BGPopupFieldChoser(DataBinder.Meta, null, field);
                    list.OnSelect = data => OnFieldChosen(list, data);

                    
                    BGPopup.Popup(
                        "Field Chooser",
                        400,
                        500,
                        list.Draw,
                        null,
                        null,
                        null);
                }
            );
        }

        /// <summary>
        /// The field is stored as its id path rather than its names, so renaming fields keeps the
        /// binding. A null choice clears it.
        /// </summary>
        private void OnFieldChosen(BGPopupFieldChoser list, BGDBField.FieldPath data)
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Field");
            DataBinder.FieldIdString = data?.PathAsIds;
            list.OnObjectChosen();
            GUIUtility.ExitGUI();
        }
        
        /// <summary>
        /// Entity and field belong to the previous table, so both are cleared before the new table
        /// is set. The localization check then fills in its default field for single-value
        /// localization tables.
        /// </summary>
        private void OnMetaChosen(BGPopupMetaChoser list, BGMetaEntity data)
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Meta");
            DataBinder.Entity = null;
            DataBinder.Field = null;
            DataBinder.Meta = data;
            list.OnObjectChosen();
            
            //custom localization check
            if (data != null && BGLocalizationEditorUglyHacks.IsLocalizationSingleValue(data))
            {
                DataBinder.FieldIdString = BGLocalizationEditorUglyHacks.DefaultField;
            }
            GUIUtility.ExitGUI();
        }

        private void EntityDropArea()
        {
            EditorGUILayout.LabelField(
                new GUIContent("Entity", "Drag and drop an entity to set the table and the entity"),
                new GUIContent("<i>Drop an entity here</i>", "Drag and drop an entity here"),
                new GUIStyle(BGStyle.Editor_label) {richText = true});
            // The drop target is the rectangle of the label drawn just above, taken through
            // GetLastRect.
            BGEntityDragNDrop.DragArea(GUILayoutUtility.GetLastRect(), OnEntityDropped);
        }

        /// <summary>
        /// Sets the table from the dropped entity's own table before the entity, keeping the two
        /// consistent.
        /// </summary>
        private void OnEntityDropped(BGEntity entity)
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Entity");
            DataBinder.Meta = entity.Meta;
            DataBinder.Entity = entity;
            //custom localization check
            if (BGLocalizationEditorUglyHacks.IsLocalizationSingleValue(entity.Meta))
            {
                DataBinder.FieldIdString = BGLocalizationEditorUglyHacks.DefaultField;
            }
        }
        
        
        /// <summary>
        /// The button text stays "[ select ]" when the stored id is empty or no entity with that id
        /// exists in the current table.
        /// </summary>
        private void EntityGen()
        {
            var entityId = DataBinder.EntityIdString;
            var name = "[ select ]";
            var id = BGId.Parse(entityId);
            BGEntity entity = null;
            if (!id.IsEmpty)
            {
                entity = DataBinder.Meta.GetEntity(id);
                if (entity != null) name = BGEditorUtility.GetEntityName(entity);
            }

            BGEditorUtility.Label("Entity", (int) EditorGUIUtility.labelWidth);
            if (!BGEntityDragNDrop.Button(
                new BGEntityDragNDrop.BGButtonContext(name, entity != null, OnEntityChanged))) return;
            
            
            // A click is first offered to entity navigation; only if that declines is the chooser
            // for this table type opened.
            if (BGEntityNavigation.OnNavigationButtonPressed(entity, BGEntityNavigation.EffectOrigin.Inspector)) return;
            
            
            BGMetaManagerA.GetManager(DataBinder.Meta.GetType()).ChoseObject(DataBinder.Meta, x => OnEntityChosen(x));
        }
        

        /// <summary>
        /// Called when an entity is dropped on the button. The table and field are replaced only if
        /// the entity comes from a different table, so dropping another row of the same table keeps
        /// the chosen field. A null entity clears the table as well.
        /// </summary>
        private void OnEntityChanged(BGEntity entity)
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Entity");
            if (!Equals(DataBinder.Meta, entity?.Meta))
            {
                DataBinder.Meta = entity?.Meta;
                DataBinder.Field = null;
                //custom localization check
                if (DataBinder.Meta != null && BGLocalizationEditorUglyHacks.IsLocalizationSingleValue(DataBinder.Meta))
                {
                    DataBinder.FieldIdString = BGLocalizationEditorUglyHacks.DefaultField;
                }
            }
            DataBinder.Entity = entity;
            GUIUtility.ExitGUI();
        }
        
        
        //entity chosen action
        private void OnEntityChosen(BGEntity entity)
        {
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Entity");
            DataBinder.Entity = entity;
            GUIUtility.ExitGUI();
        }
        
        
        /// <summary>
        /// Maps the stored type code to a popup position: each listed code picks a slot in
        /// TypeOptions, and any other code falls back to 4, the Object entry. For example, a stored
        /// 28 selects position 5, the last entry, and choosing position 0 writes back
        /// TypeOptions[0].TypeCode.
        /// </summary>
        private void GraphTypeSelector()
        {
            GUILayout.Label("Type", BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
            var current = 4;
            switch (DataBinder.GraphTypeCode)
            {
                case 3:
                    current = 0;
                    break;
                case 2:
                    current = 1;
                    break;
                case 4:
                    current = 2;
                    break;
                case 5:
                    current = 3;
                    break;
                case 28:
                    current = 5;
                    break;
            }

            var newVal = EditorGUILayout.Popup(current, TypeOptions.Select(x => x.Name).ToArray(), BGStyle.Editor_MiniPopup);
            
            // When the selection is unchanged there is nothing to store, so no Undo step is
            // recorded.
            if (current == newVal) return; //no change
            
            var graph = DataBinder.Graph;
            if (graph != null)
            {
                // An existing graph is built for the old return type. If the user declines
                // ConfirmSetResultRemoval, the type code stays as it was.
                if (!BGEditorDataBinderGraphGo.ConfirmSetResultRemoval(graph, DataBinder)) return;
            }
                
            Undo.RecordObject(DataBinder, "BGEditorDataBinderComponentsGo: Change Return type");
            DataBinder.GraphTypeCode = TypeOptions[newVal].TypeCode;
        }
        
        
        private void GraphGen()
        {
            GUILayout.Label("Graph", BGStyle.Editor_label, GUILayout.Width(EditorGUIUtility.labelWidth));
            if (!GUILayout.Button("Graph", BGStyle.Button)) return;

            var graph = DataBinder.Graph;
            if (graph != null)
            {
                // Removing before adding keeps exactly one subscription, however many times the
                // button is clicked.
                graph.OnAnyChange -= OnGraphAnyChange;
                graph.OnAnyChange += OnGraphAnyChange;
            }

            BGCalcWindow.OpenWindow(
                new BGCalcGraphViewContext(
                    () => DataBinder.Graph,
                    BGCalcTypeCodeRegistry.Get(DataBinder.GraphTypeCode),
                    BGCalcGraphTypeEnum.Custom
                ),
                null
            );
        }

        /// <summary>
        /// Lists the instance fields and properties of a type, both public and non-public, for a
        /// context menu. Fields and properties share one list sorted by name.
        /// </summary>
        internal class FieldMenu
        {
            private readonly List<FieldData> fields = new List<FieldData>();

            public FieldMenu(Type type)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
                foreach (var field in type.GetFields(flags))
                {
                    fields.Add(new FieldData(field.Name, false));
                }
                foreach (var property in type.GetProperties(flags))
                {
                    fields.Add(new FieldData(property.Name, true));
                }
                // Sorting uses FieldData.CompareTo, an ordinal comparison, so upper-case names
                // come first: "Zeta" sorts before "alpha".
                fields.Sort();
            }

            internal void ShowContext(Action<FieldData> action)
            {
                var menu = new GenericMenu();
                for (var i = 0; i < fields.Count; i++)
                {
                    var data = fields[i];
                    // Each item shows its kind after the name, for example "speed (field)", and
                    // passes its FieldData as user data, which the callback casts back.
                    menu.AddItem(
                        new GUIContent(data.Name + " (" + (data.IsProperty ? "property" : "field") + ")"),
                        false,
                        o => action((FieldData) o),
                        data);
                }
                menu.ShowAsContext();
            }

            internal class FieldData : IComparable<FieldData>
            {
                private readonly string name;
                private readonly bool isProperty;

                public string Name => name;

                public bool IsProperty => isProperty;

                public FieldData(string name, bool isProperty)
                {
                    this.name = name;
                    this.isProperty = isProperty;
                }

                public int CompareTo(FieldData other)
                {
                    return string.CompareOrdinal(Name, other.Name);
                }
            }
        }
    }
}
