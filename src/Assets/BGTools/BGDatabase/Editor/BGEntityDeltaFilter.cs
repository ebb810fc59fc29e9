/*
 * Narrows an editor's entity list to the entities that differ from a saved snapshot of the
 * repository. It also draws a counter label and a five-way toggle that picks the mode. Filter
 * copies the added, changed and removed counts from BGDeltaManager into fields, which Gui later
 * shows. It then either rebuilds the list from the saved meta's deleted entities or prunes the
 * list in place. The toggle group is built lazily and is given the owner's stateChanged callback,
 * so the owner can run Filter again after a new choice.
 */
using System;
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using JetBrains.Annotations;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public class BGEntityDeltaFilter
    {
        /// <summary>
        /// The values match the button order in the group below, because State casts the selected
        /// button index straight to this enum; reordering either one breaks the mapping.
        /// </summary>
        public enum DeltaFilterEnum
        {
            All = 0, Added = 1, Changed = 2, AddedOrChanged = 3, Removed = 4,
        }

        private readonly BGMetaEntity meta;

        private readonly Action stateChanged;

        public bool On => BGDeltaManager.Ok;

        /// <summary>
        /// Written by Filter and read only by Gui, so the label shows the counts from the most
        /// recent Filter call.
        /// </summary>
        private int added, changed, removed;

        private BGButtonGroup buttonsHolder;

        public DeltaFilterEnum State => (DeltaFilterEnum)buttons.Current;
        /// <summary>
        /// Built on first access; the widths array pairs with the five captions by position.
        /// </summary>
        private BGButtonGroup buttons => buttonsHolder ?? (buttonsHolder = new BGButtonGroup(new GUIContent[]
        {
            new GUIContent("A+C+"+"R-", "All entities"),
            new GUIContent("A+", "Added"),
            new GUIContent("C+", "Changed"),
            new GUIContent("A+C+", "Added and changed"),
            new GUIContent("R-", "Removed")
        }, new[] {34, 22, 22, 34, 22}, stateChanged));

        /// <summary>
        /// True when any mode other than All is selected; Gui uses it to turn the label red and to
        /// choose the tooltip.
        /// </summary>
        private bool on => buttons.Current != (int) DeltaFilterEnum.All;
        
        /// <summary>
        /// The saved copy of this meta, looked up by id; Filter treats null as nothing to compare
        /// against and leaves the list untouched.
        /// </summary>
        private BGMetaEntity savedMeta => BGDeltaManager.SavedRepo[meta.Id];
        
        
        public BGEntityDeltaFilter(BGMetaEntity meta, Action stateChanged)
        {
            this.meta = meta;
            this.stateChanged = stateChanged;
        }

        public void Filter(List<BGEntity> list)
        {
            if(!On) return;
            BGDeltaManager.GetStatistics(meta.Id, out added, out changed, out removed);
            
            var state = State;
            if(state == DeltaFilterEnum.All) return;
            
            var saved = savedMeta;
            if(saved == null) return;
            
            if (state == DeltaFilterEnum.Removed)
            {
                // Removed entities no longer exist in the live list, so the list is rebuilt from
                // the saved meta, keeping only the saved entities the delta utilities report as
                // deleted.
                list.Clear();
                var countEntities = saved.CountEntities;
                for (var i = 0; i < countEntities; i++)
                {
                    var entity = saved.GetEntity(i);
                    if(BGRepoDeltaUtils.IsDeleted(meta, entity.Id))
                        list.Add(entity);
                }
                return;
            }
            

            // Walks backwards so RemoveAt does not shift indexes still to be visited; with 3 items
            // it checks 2, then 1, then 0.
            int count = list.Count;
            while (count-->0)
            {
                var entity1 = list[count];
                var id = entity1.Id;
                bool ok;
                switch (state)
                {
                    case DeltaFilterEnum.Added:
                        ok = BGRepoDeltaUtils.IsAdded(saved, id);
                        break;
                    case DeltaFilterEnum.Changed:
                        // Changed compares the live entity with its saved counterpart, looked up
                        // by the same id.
                        ok = BGRepoDeltaUtils.IsChanged(entity1, saved.GetEntity(id));
                        break;
                    case DeltaFilterEnum.AddedOrChanged:
                        ok = BGRepoDeltaUtils.IsAdded(saved, id) || BGRepoDeltaUtils.IsChanged(entity1, saved.GetEntity(id));
                        break;
                    default:
                        // All and Removed have already returned above, so only the three cases
                        // listed reach the switch.
                        throw new ArgumentOutOfRangeException();
                }

                if(!ok)
                    list.RemoveAt(count);
            }
        }

        public void Gui()
        {
            if(!On) return;
            
            GUILayout.Space(8);
            var label = new GUIContent(L.Grv + added +L.DYW + changed +L.DYW + removed + L.Grw, L.Grx+(on?L.Gry:L.Grz));
            GUIStyle style;
            if (on)
            {
                style = new GUIStyle(BGStyle.Editor_label);
                style.normal.textColor=Color.red;
            }
            else style = BGStyle.Editor_label;

            GUILayout.Label(label, style);
            buttons.Gui();
        }
    }
}
