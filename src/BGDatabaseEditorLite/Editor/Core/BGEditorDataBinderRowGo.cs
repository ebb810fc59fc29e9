/*
 * Draws the Unity inspector for a row data binder, which links one database entity to a component
 * on the same GameObject. The inspector has three tab panels: one to pick the target component,
 * one to pick the table and entity, and one to edit the auto-mapped fields in place. The table and
 * entity ids are kept as four serialized ulong halves, and Change always writes all four together.
 * An entity-updated listener on the current entity makes the inspector repaint, so Change removes
 * the listener before it rewrites the ids and adds it again afterwards.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace BansheeGz.BGDatabase.Editor
{
    using BGPL = BGDatabaseLocalization;

    [CustomEditor(typeof(BGDataBinderRowGo))]
    public class BGEditorDataBinderRowGo:BGEditorDataBinderGoA
    {
        //-----------------------------------------------------
        //private
        //-----------------------------------------------------

        private BGDataBinderRowGo dataBinder => (BGDataBinderRowGo) dataBinderGo;

        //OnEnable
        protected override void OnEnableInternal()
        {
            // The listener is attached here and removed in OnDisable, so every enable is matched
            // by one removal.
            AddListeners();
        }

        //OnDisable
        protected override void OnDisable()
        {
            base.OnDisable();
            // Unsubscribes from the entity the binder points to at this moment, mirroring
            // AddListeners.
            RemoveListeners();
        }

        private void AddListeners()
        {
            var entity = dataBinder.Entity;
            // If no entity is resolved, no listener is registered; otherwise it is keyed by the
            // entity id on that entity's table.
            entity?.Meta.AddEntityUpdatedListener(entity.Id, EntityUpdatedHandler);
        }

        private void RemoveListeners()
        {
            var entity = dataBinder.Entity;
            entity?.Meta.RemoveEntityUpdatedListener(entity.Id, EntityUpdatedHandler);
        }

        /// <summary>
        /// Repaints so that field values changed elsewhere show up in the inspector without delay.
        /// </summary>
        private void EntityUpdatedHandler(object sender, BGEventArgsEntityUpdated args) => Repaint();

        //OnInspectorGUI
        public override void OnInspectorGUI()
        {
            // Draws nothing while the editor is entering play mode.
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            base.OnInspectorGUI();

            // Pulls the latest serialized values before drawing, and modifications are applied
            // only when the GUI reports a change.
            serializedObject.Update();

            BGEditorUtility.UniformStyle(Draw);

            if (GUI.changed) serializedObject.ApplyModifiedProperties();
        }

        //Change mWhat and eId in one shot
        private void Change(BGId mWhat, BGId eId)
        {
            // The listener is keyed by the old entity id, so it must be removed before the ids
            // change; AddListeners then reads the new entity.
            RemoveListeners();
            
            // Each BGId is split into two ulongs; the casts to long below keep the bit pattern in
            // C#'s default unchecked context, so large ids round-trip through the signed
            // longValue.
            mWhat.ToULongKeys(out var mWhatId1, out var mWhatId2);
            eId.ToULongKeys(out var eIntId1, out var eIntId2);
            
            // The order of the four property names must match indexes 0 to 3 in the lambda.
            Change(serializedObject, new[] {nameof(BGDataBinderRowGo.mWhatId1), nameof(BGDataBinderRowGo.mWhatId2), nameof(BGDataBinderRowGo.eIntId1), nameof(BGDataBinderRowGo.eIntId2),}, 
                value =>
                {
                    value[0].longValue = (long)mWhatId1;
                    value[1].longValue = (long)mWhatId2;
                    value[2].longValue = (long)eIntId1;
                    value[3].longValue = (long)eIntId2;
                });
            
            AddListeners();
        }

        protected override void BeforeBind()
        {
            // No undo record is made while the binder reports an error.
            if(dataBinder.Error!=null) return;
 
            // Binding writes into the target component, so that component is the object recorded
            // for undo.
            Undo.RecordObject(dataBinder.TargetComponent, BGPL.ChangedBinderGoTarget);
        } 

        protected override void BeforeReverseBind()
        {
            if (dataBinder.Error != null) return;
            // Reverse binding changes the binder itself, so the binder is recorded for undo
            // instead of the component.
            Undo.RecordObject(dataBinder, BGPL.ChangedBinderGo);
        }


        private void Draw()
        {
            BGEditorUtility.TabPanel(BGPL.Target, DrawTarget);
            BGEditorUtility.TabPanel(BGPL.Source, DrawSource);
            BGEditorUtility.TabPanel(BGPL.TargetFields, DrawTargetFields);
            IgnoreErrors();
        }

        private void DrawTarget()
        {
            // Builds the popup list with null at index 0 (shown as none) and skips the binder
            // itself; i tracks where the current target lands. For example, components [Transform,
            // binder, Text] with target Text give [null, Transform, Text] and i = 2.
            var components = dataBinder.GetComponents<Component>();

            var compList = new List<Component> {null};

            var i = 0;
            foreach (var comp in components)
            {
                if (comp == dataBinder) continue;
                compList.Add(comp);
                if (comp == dataBinder.TargetComponent) i = compList.Count - 1;
            }

            // The popup shows type names only, so two components of the same type appear with the
            // same label.
            var i2 = EditorGUILayout.Popup(BGPL.Target, i, compList.ConvertAll(component => component == null ? BGPL.None : component.GetType().Name).ToArray(), BGStyle.Editor_MiniPopup);
            if (i2 != i)
            {
                // Choosing index 0 clears the target; any other index stores that component.
                if (i2 == 0)  Change(serializedObject, nameof(BGDataBinderRowGo.targetComponent), property => property.objectReferenceValue = null);
                else Change(serializedObject, nameof(BGDataBinderRowGo.targetComponent), property => property.objectReferenceValue = compList[i2]);
            }
        }

        private void DrawSource()
        {
            SourceMethod(true);
            var meta = dataBinder.Meta;

            BGEditorUtility.WithLabel(BGPL.Entities,
                () =>
                {
                    // The button shows the table name, or an error-styled not-active label when no
                    // table is set; clicking it opens the table chooser.
                    if (GUILayout.Button(meta != null ? meta.Name : BGPL.NotActive, meta != null ? BGStyle.Button : BGStyle.ButtonError))
                    {
                        var popup = new BGMetaChooser(dataBinder.Meta);
                        popup.OnSelect = metaTo =>
                        {
                            // Choosing another table always resets the entity id to zero, and
                            // choosing none clears both ids.
                            Undo.RecordObject(dataBinder, BGPL.ChangedBinderGoSource);

                            //change both eId and mWhat
                            if (metaTo == null) Change(new BGId(0, 0), new BGId(0, 0));
                            else Change(metaTo.Id, new BGId(0, 0));

                            popup.Reinit();
                            // Aborts the current IMGUI pass, because the ids changed while drawing
                            // was under way.
                            GUIUtility.ExitGUI();
                        };

                        BGPopup.Popup(BGPL.ChooseEntityTable, 400, 500, popup.OnGui);
                    }
                });

            // With no table chosen, dragging an entity onto this label sets both its table and the
            // entity.
            if (meta == null)
            {
                EditorGUILayout.LabelField(new GUIContent(BGPL.Entities, BGPL.EntitiesTooltip), new GUIContent(BGPL.DragEntityHere, BGPL.DragEntityHereTooltip),
                    new GUIStyle(BGStyle.Editor_label) {richText = true});
                BGEntityDragNDrop.DragArea(GUILayoutUtility.GetLastRect(), SetEntityAndExit);
            }
            else
            {
                var entity = dataBinder.Entity;

                BGEditorUtility.Horizontal(() =>
                {
                    var name = entity != null ? BGEditorUtility.GetEntityName(entity) : BGPL.None;
                    BGEditorUtility.Label(BGPL.Entities, (int)EditorGUIUtility.labelWidth);
                    // The button also accepts a dropped entity through SetEntity. On click, the
                    // navigation handler may consume the press; otherwise a chooser opens, and
                    // picking nothing stores BGId.Empty.
                    if (BGEntityDragNDrop.Button(new BGEntityDragNDrop.BGButtonContext(name, entity != null, SetEntity)))
                    {
                        if (BGEntityNavigation.OnNavigationButtonPressed(entity, BGEntityNavigation.EffectOrigin.Inspector)) return;
                        BGMetaManagerA.GetManager(meta.GetType()).ChoseObject(meta, chosen => Change(meta.Id, chosen?.Id ?? BGId.Empty));
                    }
                });
            }

            BGEntityNavigation.ProcessEffect(BGEntityNavigation.EffectOrigin.Inspector);

            PropertyField(nameof(BGDataBinderRowGo.searchType));
        }

        /// <summary>
        /// Used by the drag area; unlike SetEntity, it also exits the GUI pass after the change.
        /// </summary>
        private void SetEntityAndExit(BGEntity entity)
        {
            Change(entity.MetaId, entity.Id);
            GUIUtility.ExitGUI();
        }

        private void SetEntity(BGEntity entity) => Change(entity.MetaId, entity.Id);

        private void DrawTargetFields()
        {
            PropertyField(nameof(BGDataBinderRowGo.ignoreBaseTypes));
            
            var ignores = false;

            var meta = dataBinder.Meta;
            if (meta == null) EditorGUILayout.LabelField(BGPL.YouHaveToChooseTable, BGStyle.RedText);
            else if (dataBinder.TargetComponent == null) EditorGUILayout.LabelField(BGPL.ChooseComponentFirstFields, BGStyle.RedText);
            else
            {
                // Base types of the component are included in the mapping unless ignoreBaseTypes
                // is set.
                var autoMappedConfig = BGDBAutoMapRegistry.Instance.GetAutoMappedConfig(meta, dataBinder.TargetComponent.GetType(), !dataBinder.IgnoreBaseTypes);
                // ignores becomes true when at least one mapping exists; it stays false with no
                // table or no component, which leads to the help box at the end.
                ignores = autoMappedConfig.Count > 0;
                var entity = dataBinder.Entity;
                if (entity == null)
                {
                    // With no entity, only the names of the mapped fields and properties are
                    // listed, not their values.
                    if (ignores)
                    {
                        var names = BGPL.Fields;
                        autoMappedConfig.ForEachField((id, field) => names += BGPL.Separator + field.Name);

                        autoMappedConfig.ForEachProperty((id, property) => names += BGPL.Separator + property.Name);

                        EditorGUILayout.LabelField(BGPL.EmptyIntTableFields, names.Substring(1));
                    }
                    else EditorGUILayout.LabelField(BGPL.EmptyIntTableFields, BGPL.NoFieldsAreBinded);

                    EditorGUILayout.LabelField(BGPL.NoIntsToBind, BGStyle.RedText);
                }
                else
                {

                    // Reuses the shared editing contexts and label options of the default entity
                    // editor.
                    var c = BGEditorEntityGoDefault.Context;
                    var fc = BGEditorEntityGoDefault.FieldContext;
                    var options = BGEditorEntityGoDefault.LabelOptions;
                    // Only the first row drawn gets the CellHeader style and later rows get
                    // CellHeaderLRB; once any row is drawn this flag is false, so bind buttons
                    // appear only when at least one mapping was rendered.
                    var showButtons = true;
                    autoMappedConfig.ForEachField((id, fieldInfo) =>
                    {
                        BGEditorUtility.Horizontal(
                            () =>
                            {
                                var field = meta.GetField(id, true);
                                GUILayout.Label(field.Name, showButtons ? BGStyle.CellHeader : BGStyle.CellHeaderLRB, options);

                                // Each mapped field is edited directly on the entity through the
                                // manager for its field type.
                                BGFieldManagerA.GetManager(field.GetType(), false).Edit(c, field, entity, fc);
                                showButtons = false;
                            }
                        );
                    });

                    // Mapped properties are drawn the same way as fields and share the same
                    // first-row flag.
                    autoMappedConfig.ForEachProperty((id, propertyInfo) =>
                    {
                        BGEditorUtility.Horizontal(
                            () =>
                            {
                                var field = meta.GetField(id, true);
                                GUILayout.Label(field.Name, showButtons ? BGStyle.CellHeader : BGStyle.CellHeaderLRB, options);

                                BGFieldManagerA.GetManager(field.GetType(), false).Edit(c, field, entity, fc);
                                showButtons = false;
                            }
                        );
                    });

                    if (!showButtons) BindButtons();
                }
            }

            // Shown whenever no mapping was found, including when no table or no component is set.
            if (!ignores) BGEditorUtility.HelpBox(BGPL.NoFieldsCouldBeBindedCheckTargetComponentAndBaseTypes, MessageType.Info);
        }
        
    }
}
