/*
 * Draws the Unity inspector for a BGDataBinderFieldGo in three sections: the target type, the
 * source and the result. In the source section the user picks a config (meta), a field path inside
 * it, an entity and the live update flag. Each picker opens a popup or a drag target. Its callback
 * records an undo step, changes the binder, closes the popup, rebinds the binder at runtime where
 * the code asks for it, repaints the hierarchy, and ends the current GUI pass. OnEnableInternal
 * must run before any drawing, because every member reads the binder it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [CustomEditor(typeof(BGDataBinderFieldGo))]
    public class BGEditorDataBinderFieldGo : BGEditorDataBinderSingleGoA<BGDBField>
    {
        /// <summary>
        /// All popups opened here use this height.
        /// </summary>
        public const int DefaultListHeight = 500;
        private BGDataBinderFieldGo binder;
        /// <summary>
        /// The popup that is open now, kept so the convertable toggle can close it before it opens
        /// the other kind of list.
        /// </summary>
        private EditorWindow fieldPopup;
        protected override Type TargetType => binder.TargetType;
        private BGMetaEntity SelectedMeta => binder.Meta;

        /// <summary>
        /// Gathers the value type of every field of every meta. The HashSet removes repeats, so ten
        /// int fields give one int entry. The list is built again on each read.
        /// </summary>
        public static List<Type> Types
        {
            get
            {
                var types = new HashSet<Type>();
                BGRepo.I.ForEachMeta(config => config.ForEachField(field =>
                {
                    var valueType = field.ValueType;
                    types.Add(valueType);
                }));
                return types.ToList();
            }
        }

        protected override void OnEnableInternal()
        {
            base.OnEnableInternal();
            // Every other member reads this reference, so nothing may draw before it is set.
            binder = (BGDataBinderFieldGo) target;
        }

        protected override void InspectorResult()
        {
            var error = binder.Error;
            // When the binder reports an error, only the error is shown and the result is not
            // drawn.
            if (error != null)
            {
                BGEditorUtility.HelpBox(error, MessageType.Error);
                return;
            }

            if (binder.IsUsingSpecialField)
            {
                // Special fields show their value as read-only text, with the literal "null" when
                // the value is null.
                using (BGUsingEditor.DisableGUI(true)) GUILayout.TextArea(binder.ValueToBind == null ? "null" : binder.ValueToBind.ToString(), BGStyle.Editor_textArea);
            }
            else
            {
                var field = binder.Field;
                var entity = binder.Entity;
                var fieldPath = binder.FieldPath;
                if (fieldPath != null && field != null)
                {
                    // Follows the relations in the path, starting at the bound entity, to find the
                    // entity that owns the field.
                    var targetEntity = fieldPath.GetTargetEntity(entity);
                    if (targetEntity == null)
                    {
                        BGEditorUtility.HelpBox("Entity is null", MessageType.Error);
                        return;
                    }

                    var entityContext = new BGEntityViewContext(BGEntityViewContext.ModeEnum.Editor, null);
                    var fieldContext = new BGFieldViewContext(
                        (int) (EditorGUIUtility.currentViewWidth - EditorGUIUtility.labelWidth) - 54, 21, 0, 1);
                    BGEditorUtility.Horizontal(() =>
                    {
                        EditorGUILayout.LabelField(field.Name, GUILayout.Width(EditorGUIUtility.labelWidth));
                        // The field manager edits the value in place on the target entity.
                        BGFieldManagerA.GetManager(field.GetType(), false).Edit(entityContext, field, targetEntity, fieldContext);
                    });
                }
            }
        }

        protected override void InspectorSource()
        {
            // With no metas at all, none of the other source controls are drawn.
            if (BGRepo.I.CountMeta == 0)
            {
                BGEditorUtility.HelpBox("Meta's are missing", MessageType.Info);
                return;
            }

            BGEditorUtility.WithLabel("Config", MetaPicker);

            // The field picker appears only once both a target type and a config are chosen,
            // because the field list is filtered by both.
            if (TargetType == null)
                EditorGUILayout.LabelField("Field", "Choose target type first", BGStyle.RedText);
            else if (binder.Meta == null)
                EditorGUILayout.LabelField("Field", "Choose config first", BGStyle.RedText);
            else
                BGEditorUtility.WithLabel("Field", FieldPathPicker);

            // With no config, the drag area sets the config and the entity together from the
            // entity that is dropped.
            if (binder.Meta == null)
                BGEditorUtility.Horizontal(EntityDragArea);
            else
                BGEditorUtility.Horizontal(Entity);

            // Calculated fields cannot use live update, so the toggle is replaced by a status
            // line. The toggle is also disabled in play mode.
            if (binder.Field is BGFieldCalcI)
                BGEditorUtility.Label("Status: error, live update is not possible for calculating field");
            else
            {
                using (BGUsingEditor.DisableGUI(Application.isPlaying))
                    BGEditorUtility.EditorToggle("Live update", binder.LiveUpdate, LiveUpdateChanged);
            }

            // Runs after all the buttons so it can act on any navigation button pressed during
            // this pass.
            BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.Inspector);
        }

        /// <summary>
        /// Draws in the popup header. Flipping the preference closes the open popup and calls
        /// PopUpPick again, which opens the other list.
        /// </summary>
        private void BanerFakePicker()
        {
            BGEditorUtility.Toggle(new GUIContent("FB Show Convertable", "If the type is different from that being read, FieldBuilder will include \"convertable\" fields(int->long,short...)"), BGEditorPrefs.ShowFBConvertable, value =>
            {
                BGEditorPrefs.ShowFBConvertable = value;
                if (fieldPopup != null) fieldPopup.Close();
                PopUpPick();
            });
        }

        private void PopUpPick()
        {
            // The builder list also offers convertable fields together with a conversion function.
            // The plain list below clears any function.
            if (BGEditorPrefs.ShowFBConvertable)
            {
                var builderList = new BGListViewFieldBuilder(binder.Meta, TargetType, binder.FieldPath, BanerFakePicker);
                builderList.OnSelect = chain =>
                {
                    Undo.RecordObject(binder, "any");
                    // The chosen path is stored as ids. Null clears the field.
                    binder.FieldIdString = chain == null ? null : chain.BuildedField.PathAsIds;
                    binder.AssignFunction(chain == null ? null : chain.Function);
                    builderList.RequestClose();
                    BindIfRuntime(binder);
                    EditorApplication.RepaintHierarchyWindow();
                    // Ends this IMGUI pass at once so the rest of the inspector is not laid out
                    // with the old state.
                    GUIUtility.ExitGUI();
                };
                BGPopup.Popup("Select field:", 600, DefaultListHeight, popup =>
                {
                    fieldPopup = popup;
                    builderList.OnGui(popup);
                });
                return;
            }

            var fieldList = new BGListViewField(binder.Meta, TargetType, binder.FieldPath)
            {
                OnDraw = BanerFakePicker
            };
            fieldList.OnSelect = path =>
            {
                Undo.RecordObject(binder, "any");
                binder.FieldIdString = path == null ? null : path.PathAsIds;
                binder.AssignFunction(null);
                fieldList.RequestClose();
                BindIfRuntime(binder);
                EditorApplication.RepaintHierarchyWindow();
                GUIUtility.ExitGUI();
            };
            BGPopup.Popup("Select field:", 400, DefaultListHeight, popup =>
            {
                fieldPopup = popup;
                fieldList.OnGui(popup);
            });
        }

        //Нарисуй таргет
        protected override void InspectorTarget()
        {
            BGEditorUtility.WithLabel("Target:", TypePicker);
        }

        internal bool IsMetaAssignable(BGMetaEntity meta) => BGLocalizationEditorUglyHacks.IsAssignableFrom(TargetType, meta);

        /// <summary>
        /// The recursion starts at depth 0 with an empty relation chain.
        /// </summary>
        public static void FillFields(BGMetaEntity meta, Type targetType, List<BGDBField.FieldPath> fieldList) =>
            FillFields(meta, targetType, fieldList, 0, new List<BGFieldRelationSingleContract>());

        private static void FillFields(BGMetaEntity meta, Type targetType, List<BGDBField.FieldPath> fieldList,
            int depth, List<BGFieldRelationSingleContract> relations)
        {
            // The root meta has depth 0, so fields are collected from it and from at most two
            // relation hops. This also stops relations that point back in a loop.
            if (depth >= 3) return;
            // The second lambda filters which fields are visited. Single relations pass even when
            // their type does not match, so they can be followed.
            meta.ForEachField(field =>
            {
                if (targetType == null || IsFieldAssignable(targetType, field))
                    fieldList.Add(new BGDBField.FieldPath(field, relations));

                // Each branch gets its own copy of the chain, so a path through relations A then B
                // stores [A, B] and no sibling branch shares it.
                if (field is BGFieldRelationSingleContract relation)
                    FillFields(relation.To, targetType, fieldList, depth + 1,
                        new List<BGFieldRelationSingleContract>(relations) {relation});
            }, field =>
                targetType == null || IsFieldAssignable(targetType, field) || field is BGFieldRelationSingleContract);
            // Adds the special fields for every meta visited, with the same relation chain.
            BGLocalizationEditorUglyHacks.DataBinderFillSpecialFields(meta, relations, fieldList);
        }

        /// <summary>
        /// True when the target type equals the field's value type or derives from it. A field
        /// whose value type is object matches any target.
        /// </summary>
        private static bool IsFieldAssignable(Type targetType, BGField field) => field.ValueType.IsAssignableFrom(targetType);

        //■■■■■■■■■■■■■■■■■■ кнопки инспектора ■■■■■■■■■■■■■■■■■■

        //<Кнопка меты для выбора>: 
        private void MetaPicker()
        {
            var meta = binder.Meta;
            var hasMeta = meta != null;
            if (!GUILayout.Button(hasMeta ? meta.Name : "null", hasMeta ? BGStyle.Button : BGStyle.ButtonError))
                return;
            // A navigation click uses up the button press, and the chooser is not opened.
            if (BGEntityNavigation.OnNavigationButtonPressed(meta, BGEntityNavigation.EffectOrigin.Inspector)) return;
            var metaList = new BGPopupMetaChoser(meta, null);
            metaList.OnSelect = config =>
            {
                Undo.RecordObject(binder, "any");
                // A new config makes the old entity and field meaningless, so both are cleared
                // first.
                binder.Entity = null;
                binder.Field = null;
                binder.Meta = config;
                metaList.RequestClose();

                // When the target type accepts the meta itself, the field defaults to "id".
                if (config != null && IsMetaAssignable(config)) binder.FieldIdString = "id";

                GUIUtility.ExitGUI();
            };
            BGPopup.Popup("Select config:", 400, DefaultListHeight, popup => metaList.OnGui(popup));
        }

        //<Кнопка поля для выбора>:
        private void FieldPathPicker()
        {
            var fieldPath = binder.FieldPath;
            var hasPath = fieldPath != null;
            if (!GUILayout.Button(hasPath ? fieldPath.PathAsNames : "null", hasPath ? BGStyle.Button : BGStyle.ButtonError))
                return;
            PopUpPick();
        }

        private void EntityDragArea()
        {
            EditorGUILayout.LabelField(new GUIContent("Entity", "Define it in FieldHeader, FieldEntityRename"), new GUIContent("Drag entity here (exchange data)", "Define it in FieldHeader, FieldEntityDragHelp"), new GUIStyle(BGStyle.Editor_label) {richText = true});
            // Uses the rect of the label just drawn as the drop zone.
            BGEntityDragNDrop.DragArea(GUILayoutUtility.GetLastRect(), EntityDropped);
        }

        //<Перетаскивалка ентити>
        private void EntityDropped(BGEntity entity)
        {
            Undo.RecordObject(binder, "any");

            // The dropped entity decides the config, whatever was chosen before.
            binder.Meta = entity.Meta;
            binder.Entity = entity;

            if (IsMetaAssignable(entity.Meta))
            {
                binder.FieldIdString = "id";
                // Clears the function code and class so no conversion function is left over from
                // an earlier selection.
                binder.FunctionCode = 0;
                binder.FunctionClass = null;
            }

            BindIfRuntime(binder);
            EditorApplication.RepaintHierarchyWindow();
        }

        //<Кнопка ентити выбора>
        private void Entity()
        {
            var entityName = "null";
            // SelectedMeta is not null here, because this method is drawn only when a meta is set.
            // An empty or unknown id leaves the label "null".
            var entityId = BGId.Parse(binder.EntityIdString);
            BGEntity selectedEntity = null;
            if (!entityId.IsEmpty)
            {
                selectedEntity = SelectedMeta.GetEntity(entityId);
                if (selectedEntity != null) entityName = BGEditorUtility.GetEntityName(selectedEntity);
            }

            BGEditorUtility.Label("Entity", (int) EditorGUIUtility.labelWidth);

            if (BGEntityDragNDrop.Button(new BGEntityDragNDrop.BGButtonContext(entityName, selectedEntity != null, entity =>
            {
                Undo.RecordObject(binder, "any");
                // Dropping onto the button resets the field only when the config changes. A drop
                // from the same config keeps the chosen field.
                if (!Equals(binder.Meta, entity?.Meta))
                {
                    binder.Meta = entity?.Meta;
                    binder.Field = null;

                    if (binder.Meta != null && IsMetaAssignable(binder.Meta))
                    {
                        binder.FieldIdString = "id";
                        binder.FunctionCode = 0;
                        binder.FunctionClass = null;
                    }
                }

                binder.Entity = entity;
                EditorApplication.RepaintHierarchyWindow();
                GUIUtility.ExitGUI();
            })))
            {
                // A plain click first tries navigation. Otherwise it opens the chooser of the
                // meta's manager.
                if (BGEntityNavigation.OnNavigationButtonPressed(selectedEntity, BGEntityNavigation.EffectOrigin.Inspector)) return;
                BGMetaManagerA.GetManager(SelectedMeta.GetType()).ChoseObject(SelectedMeta, chosenEntity =>
                {
                    Undo.RecordObject(binder, "any");
                    binder.Entity = chosenEntity;
                    BindIfRuntime(binder);
                    EditorApplication.RepaintHierarchyWindow();
                    GUIUtility.ExitGUI();
                });
            }
        }

        //<выбор Лайв Апдейта>
        private void LiveUpdateChanged(bool liveUpdate)
        {
            Undo.RecordObject(binder, "Update mode");
            binder.LiveUpdate = liveUpdate;
        }

        //<Выбираем типо поля>
        private void TypePicker()
        {
            var typeName = binder.TargetTypeString;
            var hasType = !string.IsNullOrEmpty(typeName);
            if (!GUILayout.Button(hasType ? typeName : "null", hasType ? BGStyle.Button : BGStyle.ButtonError))
                return;
            // The current target type is passed in as the selection. Choosing a new one clears the
            // field and the target, since both depend on the type.
            var typesList = new BGListViewTypes(Types, TargetType);
            typesList.OnSelect = type =>
            {
                Undo.RecordObject(binder, "any");
                binder.TargetType = type;
                binder.Field = null;
                ClearTarget();
                typesList.RequestClose();
                EditorApplication.RepaintHierarchyWindow();
                GUIUtility.ExitGUI();
            };
            BGPopup.Popup("Select type:", 400, DefaultListHeight, popup =>
            {
                typesList.OnGui(popup);
                // Repaints the hierarchy on every frame the popup draws.
                EditorApplication.RepaintHierarchyWindow();
            });
        }
        //■■■■■■■■■■■■■■■■■■ кнопки инспектора ■■■■■■■■■■■■■■■■■■
    }
}
