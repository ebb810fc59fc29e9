/*
 * Lets the user pick one entity of a nested table, either from a flat list of all its rows or by
 * walking down from the top-level owner table one level at a time. The outer chooser keeps exactly
 * one of two views alive, NodeFlat or NodeTree, and forwards selection, filtering and drawing to
 * whichever one the flat flag names. Switching mode saves the choice to editor prefs, rebuilds the
 * other view with the old selection and filter carried over, and aborts the current GUI pass. Both
 * views report a pick through the same callback, which calls the handler supplied by the owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Chooser for entities of a nested meta; the constructor requires the passed meta to also
    /// implement BGMetaNestedContract.
    /// </summary>
    public class BGEntityNestedChoser : BGMetaManagerA.EntityChoser
    {
        /// <summary>
        /// Handler set from outside; it is called with the picked entity, or with null when the
        /// user clears the selection.
        /// </summary>
        private Action<BGEntity> onSelect;

        private readonly BGMetaNestedContract meta;

        /// <summary>
        /// Only one of node and nodeFlat is non-null at a time, matching the flat flag; the other
        /// is dropped by Reset.
        /// </summary>
        private NodeTree node;
        private NodeFlat nodeFlat;
        private bool flat;


        public override Action<BGEntity> OnSelect
        {
            set => onSelect = value;
        }


        [CanBeNull]
        public override BGEntity Selected
        {
            // Forwards to the view that is currently active, because the inactive one has been set
            // to null.
            set
            {
                if (flat)
                    nodeFlat.Selected = value;
                else
                    node.Selected = value;
            }
        }


        [CanBeNull]
        public override Predicate<BGEntity> Filter
        {
            set
            {
                if (flat) nodeFlat.Filter = value;
                else node.Filter = value;
            }
        }

        /// <summary>
        /// The cast throws if the meta is not nested; the starting mode comes from the stored
        /// editor preference, so it persists between windows.
        /// </summary>
        public BGEntityNestedChoser(BGMetaEntity meta)
        {
            this.meta = (BGMetaNestedContract) meta;

            flat = BGEditorPrefs.FlattenNestedHierarchy;
            Reset();
        }

        /// <summary>
        /// Builds the view for the current mode, reading selection and filter from the previous
        /// view first. On the first call both views are null, so the null-conditional reads give
        /// null and nothing is carried over.
        /// </summary>
        private void Reset()
        {
            if (flat)
            {
                var selected = node?.Selected;
                var filter = node?.Filter;
                node = null;
                nodeFlat = new NodeFlat(meta, OnNodeSelect, OnNodeNonFlat) {Filter = filter};
                // An empty selection is not pushed, because NodeTree's setter ignores null and
                // NodeFlat would otherwise sync the pager for nothing.
                if (!ReferenceEquals(selected, null))
                    nodeFlat.Selected = selected;
            }
            else
            {
                var selected = nodeFlat?.Selected;
                var filter = nodeFlat?.Filter;
                nodeFlat = null;
                node = new NodeTree(meta, OnNodeSelect, OnNodeFlat) {Filter = filter};
                if (!ReferenceEquals(selected, null))
                    node.Selected = selected;
            }
        }

        /// <summary>
        /// Called from the views' toggle while they are drawing. ExitGUI ends the current IMGUI
        /// pass, so the rest of the old view's layout is not drawn after it has been replaced.
        /// </summary>
        private void SetFlat(bool value)
        {
            flat = value;
            BGEditorPrefs.FlattenNestedHierarchy = value;
            Reset();
            GUIUtility.ExitGUI();
        }

        public override void Gui()
        {
            if (flat)
                nodeFlat.Gui();
            else
                node.Gui();
        }

        private void OnNodeSelect(BGEntity value)
        {
            onSelect?.Invoke(value);
        }

        private void OnNodeNonFlat()
        {
            SetFlat(false);
        }

        private void OnNodeFlat()
        {
            SetFlat(true);
        }


        /// <summary>
        /// Flat view: one paged list of every entity in the nested table, each labelled with its
        /// full chain of owners.
        /// </summary>
        private class NodeFlat : BGView
        {
            [CanBeNull] public Predicate<BGEntity> Filter;

            private readonly BGMetaNestedContract meta;
            private readonly BGEntityList entities;
            /// <summary>
            /// The pager cuts the filtered list into pages; Provider gives the entity list only the
            /// current page.
            /// </summary>
            private readonly BGPager<BGEntity> pager;

            /// <summary>
            /// Reusable buffer filled by EntitiesToList on each provider call.
            /// </summary>
            private readonly List<BGEntity> all = new List<BGEntity>();

            private readonly Action<BGEntity> onSelect;
            private readonly Action onNonFlat;


            public BGEntity Selected
            {
                get => entities.Selected;
                // Hands the pager the full filtered list, not just one page, together with the new
                // selection.
                set
                {
                    entities.InitSelected(value);
                    pager.Sync(value, ProviderClean());
                }
            }


            public NodeFlat([NotNull] BGMetaNestedContract meta, [NotNull] Action<BGEntity> onSelect,
                [NotNull] Action onNonFlat)
            {
                this.meta = meta;
                this.onSelect = onSelect;
                this.onNonFlat = onNonFlat;

                pager = new BGPager<BGEntity>();
                // The list reads its rows through Provider, names them through ProviderName, and
                // passes clicks straight to the chooser's callback.
                entities = new BGEntityList((BGMetaEntity) meta, Provider)
                    {CustomNameProvider = ProviderName, OnSelect = onSelect};

            }

            /// <summary>
            /// Walks the owner chain upward and prepends each owner's name. Example: "Sword", owned
            /// by "Hero" in a non-nested table, yields "Hero / Sword", and the loop stops because
            /// Hero's meta is not nested.
            /// </summary>
            private string ProviderName(BGEntity entity)
            {
                int depth = 0;
                var builder = new StringBuilder(BGEditorUtility.GetEntityName(entity));
                while (true)
                {
                    if (!(entity.Meta is BGMetaNestedContract metaNested))
                        break;
                    // Limits the walk to 1000 steps, so an owner cycle cannot loop forever.
                    if (depth++ >= 1000)
                        break;
                    var owner = metaNested.OwnerRelation[entity.Index];
                    // The separator is inserted before the null check, so an entity with no owner
                    // becomes "<FROM OTHER META> / name".
                    builder.Insert(0, @" / ");
                    if (ReferenceEquals(owner, null))
                    {
                        builder.Insert(0, "<FROM OTHER META>");
                        break;
                    }

                    builder.Insert(0, BGEditorUtility.GetEntityName(owner));
                    entity = owner;
                }

                return builder.ToString();
            }

            private List<BGEntity> Provider()
            {
                return pager.Filter(ProviderClean());
            }

            /// <summary>
            /// Unpaged list with the optional filter applied. Filtering builds a new list and
            /// leaves the shared buffer alone.
            /// </summary>
            private List<BGEntity> ProviderClean()
            {
                var list = meta.EntitiesToList(all);

                if (Filter != null) list = list.Where(entity => Filter(entity)).ToList();
                return list;
            }

            public override void Gui()
            {
                BGEditorUtility.Horizontal(() =>
                {
                    GUILayout.FlexibleSpace();
                    // The toggle is drawn as on. Any change switches to the tree view, whatever
                    // value it reports.
                    BGEditorUtility.Toggle("Flat", true, OnNonFlat, GUILayout.Width(125));
                    if (BGEditorUtility.Button("Clear selection", 80))
                        onSelect(null);
                });


                BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                {
                    pager.Gui();
                    GUILayout.FlexibleSpace();
                });

                entities.Gui();
            }

            private void OnNonFlat(bool value)
            {
                onNonFlat();
            }
        }

        /// <summary>
        /// Tree view: starts at the top-level owner table and moves down one nested table per pick
        /// until it reaches the target meta.
        /// </summary>
        private class NodeTree : BGView
        {
            [CanBeNull] public Predicate<BGEntity> Filter;

            private readonly BGEntityList entities;
            private readonly BGPager<BGEntity> pager;
            private readonly BGMetaNestedContract meta;

            /// <summary>
            /// entityPath[i] is the entity picked at level i, which owns the rows shown at level i
            /// + 1. It has one slot fewer than metaPath.
            /// </summary>
            private readonly BGEntity[] entityPath;
            /// <summary>
            /// Tables from the top-level non-nested owner at index 0 down to the target meta at the
            /// last index. Every entry after index 0 is nested.
            /// </summary>
            private readonly List<BGMetaEntity> metaPath = new List<BGMetaEntity>();
            /// <summary>
            /// Index into metaPath of the table being listed now.
            /// </summary>
            private int level;

            private readonly List<BGEntity> all = new List<BGEntity>();

            private readonly Action<BGEntity> onSelect;
            private readonly Action onFlat;


            public BGEntity Selected
            {
                get => entities.Selected;
                set
                {
                    // Null is ignored so an empty selection keeps the current level. An entity of
                    // any other table throws.
                    if (ReferenceEquals(value, null)) return;
                    if (value.MetaId != meta.Id)
                        throw new BGException("Entity from another table");

                    var current = value;
                    // Rebuilds the ancestor chain from the bottom up. For metaPath [Hero, Bag,
                    // Slot], i = 2 stores the Bag owner of the slot in entityPath[1], then i = 1
                    // stores the Hero owner of that Bag row in entityPath[0].
                    for (var i = metaPath.Count - 1; i > 0; i--)
                    {
                        var owner = ((BGMetaNestedContract) metaPath[i]).GetOwner(current);

                        entityPath[i - 1] = owner;
                        current = owner;
                    }

                    // Jumps straight to the deepest level so the selected row is listed.
                    level = metaPath.Count - 1;

                    UpdateIt();
                    entities.InitSelected(value);
                }
            }


            public NodeTree([NotNull] BGMetaNestedContract meta, [NotNull] Action<BGEntity> onSelect,
                [NotNull] Action onFlat)
            {
                this.meta = meta;
                this.onSelect = onSelect;
                this.onFlat = onFlat;

                Initialize(meta);

                // Sized after Initialize, because its length depends on how deep the owner chain
                // is.
                entityPath = new BGEntity[metaPath.Count - 1];


                // Starts with no provider; UpdateIt sets the provider that fits level 0 before any
                // drawing.
                entities = new BGEntityList((BGMetaEntity) meta, null);
                pager = new BGPager<BGEntity>();

                UpdateIt();
            }


            /// <summary>
            /// Builds metaPath by adding owners at the front until it reaches an owner that is not
            /// nested. It throws once the path passes 100 entries, to catch cycles.
            /// </summary>
            private void Initialize([NotNull] BGMetaNestedContract initialMeta)
            {
                metaPath.Add((BGMetaEntity) initialMeta);

                // up
                var current = (BGMetaEntity) initialMeta.Owner;
                metaPath.Insert(0, current);

                while (current is BGMetaNestedContract currentNested)
                {
                    current = currentNested.Owner;
                    metaPath.Insert(0, current);
                    if (metaPath.Count > 100)
                        throw new BGException("Cyclic or too long nested meta path");
                }
            }

            /// <summary>
            /// Sets up the shared entity list for the current level: title, data source, what a
            /// click does, and naming.
            /// </summary>
            private void UpdateIt()
            {
                entities.ClearSelected();

                var currentMeta = metaPath[level];
                entities.Name = currentMeta.Name;


                // Level 0 lists every row of the top-level table; deeper levels list only the rows
                // nested under the entity picked one level up.
                if (level == 0)
                    entities.Provider = Provider0;
                else
                    entities.Provider = ProviderNested;

                // At the deepest level a click is a final choice and goes to the caller. Higher
                // up, a click descends, and the list is told to exit the GUI pass because its
                // contents change.
                if (level == metaPath.Count - 1)
                {
                    entities.ExitGuiOnSelect = false;
                    entities.OnSelect = OnSelect;
                }
                else
                {
                    entities.ExitGuiOnSelect = true;
                    entities.OnSelect = OnNext;
                }


                if (BGEditorUtility.IsMetaHasCustomNameField(currentMeta))
                    entities.CustomNameProvider = BGEditorUtility.GetEntityName;
                else
                    entities.CustomNameProvider = null;
            }


            public override void Gui()
            {
                BGEditorUtility.Horizontal(Gui_Head);


                BGEditorUtility.Horizontal(BGStyle.TableBack, () =>
                {
                    pager.Gui();
                    GUILayout.FlexibleSpace();
                });

                entities.Gui();
            }

            private void Gui_Head()
            {
                // The Up button is labelled with the parent entity picked at the level above.
                if (level > 0)
                {
                    if (GUILayout.Button("Up to " + BGEditorUtility.GetEntityName(entityPath[level - 1]), BGStyle.Button,
                        GUILayout.ExpandWidth(true)))
                    {
                        // Going up keeps the old entityPath entries; OnNext overwrites them when
                        // the user descends again.
                        level--;
                        UpdateIt();
                        GUIUtility.ExitGUI();
                    }
                }
                else
                {
                    GUILayout.Label("On the top already!", BGStyle.Attention);
                    GUILayout.FlexibleSpace();
                }


                // Drawn as off; any change switches to the flat view.
                BGEditorUtility.Toggle("Flat", false, OnFlat, GUILayout.Width(125));
                if (BGEditorUtility.Button("Clear selection", 80))
                    onSelect(null);
            }


            private void OnFlat(bool value)
            {
                onFlat();
            }

            private void OnSelect(BGEntity entity)
            {
                onSelect(entity);
            }

            /// <summary>
            /// Stores the picked row as the owner for the next level, then descends one level.
            /// </summary>
            private void OnNext(BGEntity entity)
            {
                entityPath[level] = entity;
                level++;
                UpdateIt();
                GUIUtility.ExitGUI();
            }

            private List<BGEntity> Provider0()
            {
                var list = metaPath[0].EntitiesToList(all);
                // The caller's filter applies only when the target table itself is listed.
                // Ancestor levels stay unfiltered so every path down stays reachable.
                if (Filter != null && level == metaPath.Count - 1) list = list.Where(entity => Filter(entity)).ToList();
                return pager.Filter(list);
            }


            private List<BGEntity> ProviderNested()
            {
                // Rows of the current table nested under the entity picked one level up.
                var list = ((BGMetaNestedContract) metaPath[level]).GetNested(entityPath[level - 1]);
                if (Filter != null && level == metaPath.Count - 1) list = list.Where(entity => Filter(entity)).ToList();
                return pager.Filter(list);
            }
        }
    }
}
