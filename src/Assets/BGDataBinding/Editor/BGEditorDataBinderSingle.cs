/*
 * Generic inspector base for binders bound to one target member, laid out as Target, Source and
 * Result tabs followed by the ignore-errors toggle. Subclasses supply the target type and draw
 * their own part of each tab through InspectorTarget, InspectorSource and InspectorResult. The
 * target is picked from a dropdown built from the binder's GameObject, and the choice is stored as
 * a component, field name, property flag and path, which ClearTarget resets together. Before
 * binding the target component is recorded for undo; before reverse binding the binder itself is.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor.Bindings;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGEditorDataBinderSingleGoA<T> : BGEditorDataBinderGoA where T : BGDBA, new()
    {
        protected BGDataBinderSingleGoA<T> dataBinderSingleGo;
        protected abstract Type TargetType { get; }

        protected abstract void InspectorResult();
        protected abstract void InspectorSource();
        protected abstract void InspectorTarget();

        protected override void OnEnableInternal()
        {
            dataBinderSingleGo = (BGDataBinderSingleGoA<T>) target;
        }

        public override void OnInspectorGUI()
        {
            //entered play mode, oops
            if (BGEditorUtility.EnterPlayModeBlock()) return;

            // Runs OnEnableInternal on the first pass, so dataBinderSingleGo is set before the
            // tabs below use it.
            base.OnInspectorGUI();
            
            BGEditorUtility.UniformStyle(() =>
            {
                //tabs
                BGEditorUtility.TabPanel("Target", () =>
                {
                    InspectorTarget();
                    BGEditorUtility.EditorToggle(loc.Binder_Bindings_IncludePrivate, dataBinderSingleGo.IncludePrivate,
                        b =>
                        {
                            Undo.RecordObject(dataBinderSingleGo, loc.Binder_UndoBindingsIncludePrivate);
                            dataBinderSingleGo.IncludePrivate = b;
                            // If the stored target no longer resolves to a member after the
                            // toggle, its component, field and path are cleared instead of being
                            // kept.
                            if (dataBinderSingleGo.TargetAsMember == null) ClearTarget();
                        });
                    // Without a target type no member can be listed, so the rest of the Target tab
                    // is replaced by a red notice.
                    if (TargetType == null)
                    {
                        EditorGUILayout.LabelField(loc.UiAllTable_FieldIsNotSelected, loc.Binder_TypeSelectionProhibited, BGStyle.RedText);
                        return;
                    }

                    BGEditorUtility.WithLabel(loc.Binder_Bindings, () =>
                    {
                        var targetAsMember = dataBinderSingleGo.TargetAsMember;
                        var targetAsString = dataBinderSingleGo.TargetAsString;

                        var empty = targetAsMember == null;

                        // An unresolved target shows its stored text, or a not-defined label, in
                        // the invalid style; a resolved one also uses the text as tooltip. Only a
                        // click goes on to the dropdown.
                        if (!GUILayout.Button(empty ? new GUIContent(targetAsString ?? loc.Binder_NotDefined) : new GUIContent(targetAsString, targetAsString),
                            empty ? BGStyle.CellButtonInvalid : BGStyle.Button))
                            return;

                        var targets = new BGEditorDataBinderTargets();

                        // The option list is rebuilt on every click from the binder's GameObject
                        // for TargetType, honouring IncludePrivate and given the current
                        // component, field and path.
                        targets.Update(dataBinderSingleGo.gameObject, TargetType,
                            dataBinderSingleGo.IncludePrivate,
                            dataBinderSingleGo.TargetComponent,
                            dataBinderSingleGo.TargetFieldName,
                            dataBinderSingleGo.Path);
                        targets.ShowAsDropDownMenu(option =>
                        {
                            // Undo is recorded before either branch, so both clearing and choosing
                            // a target are undoable.
                            Undo.RecordObject(dataBinderSingleGo, loc.BGDatabaseEditorTables);

                            // A null option clears the target.
                            if (option == null)
                            {
                                ClearTarget();
                                return;
                            }


                            dataBinderSingleGo.Path = option.Path;
                            dataBinderSingleGo.TargetComponent = option.Component;
                            dataBinderSingleGo.TargetFieldName = option.Field;
                            dataBinderSingleGo.IsTargetProperty = option.IsProperty;
                        });
                    });
                });
                BGEditorUtility.TabPanel(loc.Binder_Bindings_SourceSettings, () =>
                {
                    SourceMethod();

                    InspectorSource();
                });
                BGEditorUtility.TabPanel(loc.Binder_Result, () =>
                {

                    var error = dataBinderSingleGo.Error;
                    //error
                    if (error != null)
                    {
                        // While an error exists only the message shows; the subclass result view
                        // and the bind buttons are skipped.
                        BGEditorUtility.HelpBox(error, MessageType.Error);
                        return;
                    }

                    InspectorResult();

                    BindButtons();
                });

                IgnoreErrors();
            });
        }

        protected void ClearTarget()
        {
            // The path becomes an empty list rather than null.
            dataBinderSingleGo.Path = new List<BGDataBinderGoA.PathItem>();
            dataBinderSingleGo.TargetComponent = null;
            dataBinderSingleGo.TargetFieldName = null;
            dataBinderSingleGo.IsTargetProperty = false;
        }

        protected override void BeforeBind()
        {
            if (dataBinderSingleGo.Error != null) return;
            // Records the target component so changes Bind makes to it can be undone; nothing is
            // recorded when the binder has an error.
            Undo.RecordObject(dataBinderSingleGo.TargetComponent,loc.Binder_UndoBind);

        }

        protected override void BeforeReverseBind()
        {
            if (dataBinderSingleGo.Error != null) return;
            // Reverse binding records the binder component instead of the target, and is likewise
            // skipped on error.
            Undo.RecordObject(dataBinderSingleGo, loc.Binder_UndoBind);
        }
    }
}
