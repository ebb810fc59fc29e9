/*
 * Provides the editor UI for a relation field whose values are lists of entities drawn from
 * several related tables (metas). It formats the field's settings as text, offers an "Allow
 * duplicates?" toggle, and creates new fields bound to one related table. For each entity it draws
 * a button that opens a popup split into two panes. The left pane lists the entities already
 * linked. The right pane first shows a tree of the allowed tables, then a chooser for the picked
 * table that appends each selection to the entity's list. The popup's views are built on its first
 * draw and shared through captured locals (split, selectedMeta, currentMeta, scrollView).
 */
using System;
using UnityEditor;
using UnityEngine;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerManyRelationsMultiple : BGFieldManagerManyRelationsA
    {
        /// <summary>
        /// Pixels taken off the left pane width to size the linked-entities table; with the initial
        /// 320-pixel pane the table gets 302.
        /// </summary>
        private const int Shift = 18;

        private const int RelationSplitPaneWidth = 320;

        private readonly List<BGEntity> Entities = new List<BGEntity>();


        /// <summary>
        /// The left pane starts at RelationSplitPaneWidth pixels. The height is read through a
        /// getter from the MRHeightProp setting on each use, so it follows changes to that setting.
        /// </summary>
        public class RelationSplitPane : BGSplitPane<BGView.DefaultView, BGView.DefaultView>
        {
            public RelationSplitPane(BGView.DefaultView leftView, BGView.DefaultView rightView) : base(leftView, rightView)
            {
                SetLeftWidth(RelationSplitPaneWidth);
                HeightGetter = () => BGSettingsEditor.Model.MRHeightProp;
            }
        }

        /// <summary>
        /// Joins the related table names with ", " and appends both flags. For example, tables A
        /// and B with duplicates allowed give "[A, B], duplicates: True, reversed:False".
        /// </summary>
        public override string SettingsToString(BGField field)
        {
            var relation = (BGFieldManyRelationsMultiple) field;
            var allowDuplicates = relation.AllowDuplicates;
            var reverse = relation.IsReversedListOrderIgnored;

            var metas = relation.RelatedMetas;
            string joinedMetas = "";
            for (int i = 0; i < metas.Count; i++)
            {
                var meta = metas[i];
                if (i != 0) joinedMetas += ", ";
                joinedMetas += meta.Name;
            }

            return "[" + joinedMetas + "], duplicates: " + allowDuplicates + ", reversed:" + reverse;
        }

        /// <summary>
        /// Turning duplicates on applies at once. Turning them off only takes effect in the
        /// confirmation callback, because existing duplicate links may be removed.
        /// </summary>
        protected override void EditSettingsGui(BGManyTablesRelationI relation)
        {
            var relationMultiple = (BGFieldManyRelationsMultiple) relation;

            var allowDuplicates = GUILayout.Toggle(relationMultiple.AllowDuplicates, "Allow duplicates?", BGStyle.Editor_toggle);
            if (allowDuplicates != relationMultiple.AllowDuplicates)
            {
                if (allowDuplicates)
                {
                    relationMultiple.AllowDuplicates = true;
                }
                else
                {
                    BGEditorUtility.Confirm("Entity links would be removed if they exist in one or more links created<br/>(one link per one relation field to this meta).", () => relationMultiple.AllowDuplicates = false);
                }
            }
        }

        /// <summary>
        /// The new field starts with a single related table, the one passed in.
        /// </summary>
        public override BGField NewField(BGMetaEntity meta, string name, BGMetaEntity related)
        {
            return new BGFieldManyRelationsMultiple(meta, name, new List<BGMetaEntity>() {related});
        }

        /// <summary>
        /// Draws the button with provider text, or with the linked entity names if no provider text
        /// exists. Nothing else happens until the button is clicked. The click records which entity
        /// and field are being edited, then opens the popup, whose edits write straight through the
        /// relation indexer.
        /// </summary>
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext)
        {
            var relation = (BGFieldManyRelationsMultiple) field;

            var list = relation[entity.Index];
            var notEmpty = !BGUtil.IsEmpty<BGEntity>(list);

            string text;
            if (!BGFieldManagerWithButtonA.GetTextFromTextProvider(ButtonTextProvider, field, entity, out text))
            {
                text = BGEditorUtility.GetButtonText<BGEntity>(list, BGEditorUtility.GetEntityName);
            }

            if (!GUILayout.Button(new GUIContent(text, text), BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, notEmpty), fieldContext.Options)) return;

            context.SetLastEditRequestEntityId(entity.Id, field.Id);
            BGEditorUtility.ResetKeyboardControl();

            // The table reads and writes the entity's list through the indexer on every call, so
            // it reflects entities the chooser has added. The constant 302 (320 minus Shift) is
            // its width until the split pane replaces the getter.
            var relatedEntitiesTable = new BGRelatedEntitiesTable(() => relation[entity.Index], value =>
            {
                relation[entity.Index] = value;
                context.SetLastUpdatedFieldId(relation.Id);
            }, () => 302, context)
            {
                IncludeMetaName = true
            };

            Open(field, entity);

            RelationSplitPane split = null;
            BGMetaEntity selectedMeta = null;
            BGMetaEntity currentMeta = null;
            BGScrollView.DefaultScrollView scrollView = null;

            var treeConfig = new BGTreeViewMeta.TreeConfig();
            // Only tables that are among this relation's related tables appear in the tree.
            treeConfig.metaFilter = meta => relation.RelatedMetas.Contains(meta);
            var metaTree = new BGTreeViewMeta(treeConfig)
            {
                OnSelect = meta =>
                {
                    selectedMeta = (BGMetaEntity) meta;
                    // Ends the current IMGUI pass right after the pick, so the next draw shows the
                    // chooser instead of the tree.
                    GUIUtility.ExitGUI();
                },
                UseScrollView = true
            };

            BGEditorUtility.ShowWindowWithPosition(BGPopup2.GetPopup("Edit " + entity.Name + ": " + relation.Name, popup =>
                {
                    // The views are built on the first draw, inside the popup callback, because
                    // the clear and navigation handlers need the popup instance to close it. Later
                    // draws reuse them.
                    if (split == null)
                    {
                        relatedEntitiesTable.OnClear = () =>
                        {
                            // Clearing drops the entity's whole list, marks the field as updated
                            // and closes the popup.
                            relation.ClearValue(entity.Index);
                            context.SetLastUpdatedFieldId(field.Id);
                            popup.Close();
                        };
                        // A right-click on a linked entity may navigate to it. When it does, the
                        // popup closes and the click counts as handled.
                        relatedEntitiesTable.RightClickInterceptor = it =>
                        {
                            if (BGEntityNavigation.OnNavigationButtonPressed(it, BGEntityNavigation.EffectOrigin.Inspector))
                            {
                                popup.Close();
                                return true;
                            }

                            return false;
                        };

                        var leftView = new BGView.DefaultView(() => BGEditorUtility.Horizontal(() => BGEditorUtility.Vertical(relatedEntitiesTable.Gui)));
                        var rightView = new BGView.DefaultView(() =>
                        {
                            if (selectedMeta == null)
                            {
                                metaTree.Gui();
                                return;
                            }

                            // The chooser and its scroll view are rebuilt only when the selected
                            // table differs from the one they were built for.
                            if (currentMeta == null || !Equals(currentMeta, selectedMeta))
                            {
                                currentMeta = selectedMeta;
                                var metaManager = BGMetaManagerA.GetManager(selectedMeta.GetType());
                                var entityChoser = metaManager.GetEntityChoser(selectedMeta);
                                entityChoser.ClearValueDisabled = true;
                                // With duplicates off, entities already in the list are hidden. A
                                // null list hides nothing.
                                entityChoser.Filter = candidate =>
                                {
                                    if (relation.AllowDuplicates) return true;
                                    var current = relation[entity.Index];
                                    return current == null || !current.Contains(candidate);
                                };
                                entityChoser.OnSelect = selected =>
                                {
                                    if (selected == null) return;

                                    // A click that navigates to the entity closes the popup
                                    // instead of adding the entity.
                                    if (BGEntityNavigation.OnNavigationButtonPressed(selected, BGEntityNavigation.EffectOrigin.Inspector))
                                    {
                                        popup.Close();
                                        return;
                                    }

                                    // Appends the entity to the existing list, or to a new list
                                    // when there is none. The list is then written back through
                                    // the indexer so the field stores it. Resetting Selected lets
                                    // the same entity be picked again when duplicates are on.
                                    var value = relation[entity.Index] ?? new List<BGEntity>();
                                    value.Add(selected);
                                    relation[entity.Index] = value;
                                    entityChoser.Selected = null;
                                    context.SetLastUpdatedFieldId(field.Id);
                                    GUIUtility.ExitGUI();
                                };
                                scrollView = new BGScrollView.DefaultScrollView(entityChoser.Gui, false, false);
                            }

                            BGEditorUtility.Vertical(() =>
                            {
                                if (GUILayout.Button("Back", BGStyle.Button))
                                {
                                    // Clearing both the local selection and the tree selection
                                    // makes the right pane show the tree again on the next draw.
                                    selectedMeta = null;
                                    metaTree.Selected = null;
                                }

                                scrollView.Gui();
                            });
                        });

                        split = new RelationSplitPane(leftView, rightView);
                        // From here on, the table width follows the draggable left pane minus
                        // Shift.
                        relatedEntitiesTable.getWidth = () => (int) split.GetLeftWidth() - Shift;
                    }

                    split.Gui();
                }, null, window => BGEditorUtility.SaveWindowPosition(window, "ManyRelationsMultiplePopup")),
                "ManyRelationsMultiplePopup", BGSettingsEditor.Model.MRWidthProp, BGSettingsEditor.Model.MRHeightProp);
        }

        public override AddHandler GetAddHandler() => new AddHandlerMultiple(this);

        /// <summary>
        /// Adds a duplicates toggle to the relation add dialog and copies its value onto the field
        /// that manager.NewField creates.
        /// </summary>
        private class AddHandlerMultiple : AddHandlerRelation
        {
            private bool allowDuplicates;

            public AddHandlerMultiple(BGFieldManagerManyRelationsA manager) : base(manager)
            {
            }

            public override void OnGui(BGMetaEntity meta, Type fieldType)
            {
                base.OnGui(meta, fieldType);

                allowDuplicates = GUILayout.Toggle(allowDuplicates, "Allow duplicates?", BGStyle.Editor_toggle);
            }

            public override void AddField(BGMetaEntity meta, string name, Type fieldType)
            {
                var related = GetRelated();
                var field = (BGFieldManyRelationsMultiple) manager.NewField(meta, name, related);
                field.AllowDuplicates = allowDuplicates;
            }
        }
    }
}
