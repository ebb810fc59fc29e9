/*
 * Draws the editor button for a nested field and handles its click. On click it either swaps the
 * parent view's table for a nested table of the entity's related rows, recording a navigation back
 * step, or, with no parent view, opens a popup window. The popup hosts a PopupView that in turn
 * hosts the table editor. The header toggle flips a preference, closes the window and reopens it
 * in the other mode. The file also builds the button caption from the related entities, serializes
 * the field settings, shows a settings popup and provides the add-field handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using FieldType = System.Type;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// field manager for nested field
    /// </summary>
    public partial class BGFieldManagerNested : BGFieldManagerA, BGFieldManagerWithButtonI
    {
        /// <summary>
        /// Used as the drop-down size and as the basis of the drop-down viewport, so changing it
        /// affects both.
        /// </summary>
        internal static readonly Vector2 nestedPopupSize = new Vector2(900, 400);

        private BGButtonTextProviderI buttonTextProvider;

        public override bool CanReceiveKeyboardFocus => false;

        /// <summary>
        /// When set and it supplies text, that text replaces the caption built from the related
        /// entities.
        /// </summary>
        public BGButtonTextProviderI ButtonTextProvider {private get => buttonTextProvider; set => buttonTextProvider = value;}

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var relationField = (BGFieldNested) field;
            // The related rows come from the owner relation keyed by this entity's id; their count
            // also picks the filled or empty button style.
            var entities = relationField.OwnerRelation.GetRelatedIn(entity.Id);
            var text = BGFieldManagerWithButtonA.GetTextFromTextProvider(ButtonTextProvider,field,entity,out var t1) ? t1 : GetButtonText(entities);
            var isFilled = entities.Count != 0;

            // GUILayout.Button is true only on the click pass; every other pass ends here without
            // side effects.
            if (!GUILayout.Button(new GUIContent(text,text), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, isFilled), fieldContext.Options)) return;

            // The edited entity and field are recorded before any view switching.
            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            // Navigation history changes only when not suppressed: the forward stack is cleared,
            // then a pointer to the current table is pushed, or the bare meta and entity ids when
            // no table view is on top.
            if (!BGEntityNavigation.IgnoreNavigation)
            {
                BGEntityNavigation.ClearForward();
                var top = context.parentView?.Delegate as BGTableEntities;
                if (top!=null)  BGEntityNavigation.AddBack(top.CreatePointer());
                else BGEntityNavigation.AddBack(entity.MetaId, entity.Id);
            }
            
            BGEditorUtility.ResetKeyboardControl();

            if (context.parentView!=null)
            {
                // Keyboard focus is reset first and hot control here, so neither stays on a
                // control of the table being replaced.
                BGEditorUtility.ResetHotControl();

             var top = context.parentView.Delegate as BGTableEntities;
                // The parent table may be null, in which case the window and viewport provider are
                // null too; otherwise the nested table reuses the parent's window and sizing.
                var nested = new BGTableNested(context, entity,relationField.OwnerRelation, top, top?.Window)
                                              {ViewportSizeProvider = top?.ViewportSizeProvider};
                nested.AssignToContext();
                // From here the parent view draws the nested table in place of the previous
                // delegate.
                context.parentView.Delegate = nested;
                // The tabbed view is told about the nested meta only for a top-level table while
                // the repository window is active.
                if (context.Widget is BGTableEntities && BGRepoWindow.Active && BGRepoWindow.Instance.TabbedView!=null)
                    BGRepoWindow.Instance.TabbedView.DatabaseMetaChanged(relationField.NestedMeta);
            }
            else
            {
                // With no parent view, the nested table has no parent table and its navigation
                // buttons are disabled.
                ShowPopup("Nested", context.Mode,(window, bgView) => new BGTableNested(bgView, entity,relationField.OwnerRelation, null, window){DisableNavigationButtons = true});
            }
        }


        /// <summary>
        /// The provider is kept so a mode switch can rebuild a fresh editor for the reopened
        /// window.
        /// </summary>
        public static void ShowPopup(string title, BGEntityViewContext.ModeEnum contextMode,Func<EditorWindow, BGEntityViewContext, BGTableEntities> provider)
        {
            // Read once; the viewport and header closures below capture this value, not the live
            // preference.
            var npanel = BGEditorPrefs.NestedPopupInRegularWindow;
            
            // The utility flag is the inverse of the preference, so a regular docked window is
            // used only in panel mode.
            var window = EditorWindow.GetWindow<NestedPopupWindow>(!npanel,title, true);

            window.Delegate = new PopupView();
            // The context's parent view is the popup's own view, so a nested button clicked inside
            // the popup takes the in-place branch of Edit.
            var editor = provider(window, new BGEntityViewContext(mode: contextMode, parentView: window.Delegate));
            window.Delegate.Delegate = editor;

            // Three minimum rows are subtracted for header space; for example, a 400-high
            // drop-down with a 20-pixel row gives 340.
            editor.ViewportSizeProvider = () => npanel ? new Vector2(window.position.width, window.position.height - BGEditorUtility.MinRowHeight * 3) : new Vector2(nestedPopupSize.x, nestedPopupSize.y - BGEditorUtility.MinRowHeight * 3);
            editor.OnHeaderDrawAction = () =>
                                      {
                                          GUILayout.FlexibleSpace();
                                          // The label names the mode the click switches to.
                                          if (BGEditorUtility.Button(npanel ? "Floating window" : "Inside table", 0))
                                          {
                                              BGEditorPrefs.NestedPopupInRegularWindow = !npanel;
                                              window.Close();
                                              ShowPopup(title, contextMode, provider);
                                          }
                                      };

            // In drop-down mode a 2x2 rect at the mouse position anchors the popup.
            if (npanel) window.Show();
            else window.ShowAsDropDown(new Rect(GUIUtility.GUIToScreenPoint(Event.current.mousePosition),new Vector2(2, 2)), nestedPopupSize);
        }


        public override string SettingsToString(BGField field)
        {
            var f = ((BGFieldNested)field);
            // Produces the meta name key, the nested meta name, the argument separator and the
            // reversed-order flag in that order.
            return $"{MetaNameKey}{f.NestedMeta.Name}{SeparatorArg}{f.IsReversedListOrderIgnored}";
        }

        public override AddHandler GetAddHandler()
        {
            return new AddHandlerNested();
        }

        internal static string GetButtonText(List<BGEntity> entities)
        {
            // An empty list short-circuits to the shared empty caption.
            if (BGUtil.IsEmpty(entities)) return EmptyText;


            //first, check if name field defined...
            var first = entities[0];

            string text;
            // The first entity's meta is used to pick the caption field for all listed entities.
            var meta = first.Meta;

            var f = BGFieldManagerRelationA.GetNameField(meta);

            // The resolved name field is used unless metas names are empty and that field is the
            // built-in entity name.
            if (!meta.EmptyName || !(f is BGFieldEntityNameContract))
            {
                var nameField = (BGField<string>) f;
                text = BGEditorUtility.GetButtonText(entities, e => nameField[e.Index]);
            } else
            {
                //let's find something
                BGField<string> nameField = null;
                BGFieldContract<BGEntity> relationField = null;
                // Fields are scanned in order; the first string field other than the entity name,
                // or the first single relation, skipping nested relations, or many-relations field
                // wins, and the scan stops.
                for (var i = 0; i < meta.CountFields; i++)
                {
                    var field = meta.GetField(i);
                    if (field is BGFieldEntityNameContract) continue;
                    else if (field.ValueType == typeof(string))
                    {
                        nameField = (BGField<string>) field;
                        break;
                    }
                    else if (field is BGFieldRelationSingleContract f2 && !BGMetaNested.IsNestedRelation(f2))
                    {
                        relationField = f2;
                        break;
                    }
                    else if (field is BGFieldManyRelationsSingleContract f3)
                    {
                        relationField = f3;
                        break;
                    }

                }

                if (nameField != null)
                    text = BGEditorUtility.GetButtonText(entities, e => nameField[e.Index]);
                else if (relationField != null)
                    text = BGEditorUtility.GetButtonText(entities, e =>
                    {
                        var entity = relationField[e.Index];
                        // A missing related entity or one with an empty name shows as "Undefined".
                        if (entity==null) return "Undefined";
                        var name = entity.Name;
                        return string.IsNullOrEmpty(name)? "Undefined" : name;
                    });
                else
                    text = BGEditorUtility.GetButtonText(entities, e => f[e.Index]);
            }
            return text;
        }

        public override Action<BGField> GetEditSettings()
        {
            // The popup edits the flag directly on the field every GUI pass; there is no apply or
            // cancel step.
            Action<BGField> a = field =>
                                {
                                    BGPopup.Popup("Nested Settings",
                                                  400,
                                                  80,
                                                  popup =>
                                                  {
                                                      BGEditorUtility.Horizontal(() =>
                                                                                 {
                                                                                     var nestedField = (BGFieldNestedContract) field;
                                                                                     nestedField.IsReversedListOrderIgnored = GUILayout.Toggle(nestedField.IsReversedListOrderIgnored,
                                                                                                                                               new GUIContent("Ignore Reversed List Order",
                                                                                                                                                              "If checked, then List Reversed Data Order settings is ignored for related entities."),
                                                                                                                                               BGStyle.Editor_toggle);
                                                                                 });
                                                  });
                                };
            return a;
        }

        #region window
        private class NestedPopupWindow : EditorWindow
        {
            public PopupView Delegate;

            void OnGUI()
            {
                // Without a delegate the window only shows a warning.
                if (null == Delegate)
                {
                    BGEditorUtility.HelpBox("Something is broken, try to select another entity from data tree.", MessageType.Warning);
                    return;
                }

                try
                {
                    BGEditorUtility.UniformStyle(() => Delegate.Gui());
                }
                catch (ExitGUIException)
                {
                    // Unity throws ExitGUIException to abort the current GUI pass; a repaint is
                    // queued and the exception is rethrown so Unity still handles it.
                    Repaint();
                    throw;
                }
            }
        }


        private class PopupView : BGViewWithDelegate
        {
            public override void Gui()
            {
                // A table whose meta was deleted is replaced by an error message instead of being
                // drawn.
                if (Delegate is BGTableEntities editor && editor.Meta.IsDeleted)
                {
                    BGEditorUtility.HelpBox("Meta was delete", MessageType.Error);
                }
                else base.Gui();
            }
        }

        #endregion

        
        protected class AddHandlerNested : AddHandler
        {
            /// <summary>
            /// Kept between OnGui passes so the toggle state survives until AddField uses it.
            /// </summary>
            private bool reverseListOrderIgnored;

            public override void OnGui(BGMetaEntity meta, FieldType fieldType)
            {
                reverseListOrderIgnored = GUILayout.Toggle(reverseListOrderIgnored, new GUIContent("Ignore Reversed List Order", "If checked, then List Reversed Data Order settings is ignored for related entities."),BGStyle.Editor_toggle);
            }

            public override void AddField(BGMetaEntity meta, string name, FieldType fieldType)
            {
                // A non-null result is an error message, raised as an exception so the field is
                // not created.
                var m = BGPaneMeta.CheckMetaNameCaseInsensitive(name);
                if (m != null) throw new Exception(m);
                
                Add(meta, name);
            }

            protected virtual void Add(BGMetaEntity meta, string name)
            {
                // Only the constructor call is made; the returned field is not kept here.
                new BGFieldNested(meta, name) {IsReversedListOrderIgnored = reverseListOrderIgnored};
            }

        }
    }
}
