/*
 * Filters a list of entities by text, taking the source list either from a meta's entities or from
 * a supplied provider. Gui draws the filter box, an all-fields toggle and Apply/Clear buttons.
 * Changing the text or the toggle reruns the filter while the text is non-empty. Matching is a
 * case-insensitive substring search on the entity name, or on every field's string form when
 * ByAllFields is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;
using static BansheeGz.BGDatabase.Editor.BGEditorUtility;
using static BansheeGz.BGDatabase.Editor.BGStyle;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGEntityByNameFilter
    {

        private readonly BGMetaEntity meta;
        private readonly Func<List<BGEntity>> provider;


        private readonly BGTableFocusController.TransferFocus focusControl = new BGTableFocusController.TransferFocus(true);
        private List<BGEntity> entities;
        private readonly List<BGEntity> cacheForEntities = new List<BGEntity>();
        private string value;
        private bool all;

        private BGEntityByNameFilter() { }

        public BGEntityByNameFilter(BGMetaEntity meta) : this()
        {
            this.meta = meta;
            
        }
        public BGEntityByNameFilter(Func<List<BGEntity>> provider) : this()
        {
            this.provider = provider;

        }

		public string FilterValue
		{
			get => value;
		    set
			{
			    if (string.Equals(this.value, value)) return;
                this.value = value;
                if(On) ReFilter();
            }
		}


		public bool ByAllFields
		{
			get => all;
			set
			{
				if (this.all == value) return;
				this.all = value;
				if(On) ReFilter();
            }
		}

		public bool On => !string.IsNullOrEmpty(value);

		/// <summary>
		/// With no filter text, the unfiltered list is fetched anew on each call; otherwise the
		/// list from the last ReFilter is returned.
		/// </summary>
		public List<BGEntity> Entities => On ? entities : GetEntities();

		public void Gui()
        {
            Label("Filter", 40);

            focusControl.Start();
            FilterValue = GUILayout.TextField(this.value ?? "", Editor_textField, GUILayout.ExpandWidth(true));
            focusControl.End();

            ByAllFields = GUILayout.Toggle(ByAllFields, new GUIContent("", "Search by all fields"), Editor_toggle, GUILayout.Width(MinRowHeight));



            using (BGUsingEditor.DisableGUI(!On))
            {
                if (Button("Apply", 50))
                {
                    ReFilter();
                }
                if (Button("Clear", 44))
                {
                    // Setting the backing fields directly skips refiltering, and ExitGUI then
                    // aborts the rest of the current GUI pass.
                    value = null;
                    entities = null;
                    GUIUtility.ExitGUI();
                }
            }
        }

        private List<BGEntity> GetEntities() => provider == null ? meta.EntitiesToList(cacheForEntities): provider();

        private void ReFilter()
        {
            var result = GetEntities();
            if (!string.IsNullOrEmpty(value))
            {

                // Text with spaces is split into terms that must all appear: "gold sword" matches
                // a name like "Sword of Gold" but not "Gold Ring". Consecutive spaces yield empty
                // terms, which match anything because IndexOf of an empty string returns 0.
                if (value.IndexOf(' ') == -1) result = result.FindAll(IsSubstring).ToList();
                else
                {
                    var array = value.Split(' ');
                    result = result.FindAll(b => IsSubstring(array, b)).ToList();
                }
            }

            entities = result;
        }

        private bool IsSubstring(string name)
        {
            if (string.IsNullOrEmpty(name))return false;

            return name.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool IsSubstring(string[] array, string name)
        {

            if (string.IsNullOrEmpty(name)) return false;

            return array.All(v=>name.IndexOf(v, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// With ByAllFields, a single field has to contain all the terms; terms spread across
        /// different fields don't match.
        /// </summary>
        private bool IsSubstring(string[] array, BGEntity entity)
        {
            if (!all) return IsSubstring(array, GetEntityName(entity));

            for (var i = 0; i < entity.Meta.CountFields; i++)
            {
                var field = entity.Meta.GetField(i);
                if (IsSubstring(array, field.ToString(entity.Index))) return true;
            }

            return false;
        }

        private bool IsSubstring(BGEntity entity)
        {

			// Without ByAllFields only the entity name is searched; otherwise the first field
			// whose string form contains the text accepts the entity.
			if (!all) return IsSubstring(GetEntityName(entity));


			for (var i = 0; i < entity.Meta.CountFields; i++)
			{
				var field = entity.Meta.GetField(i);
			    if (IsSubstring(field.ToString(entity.Index))) return true;
            }

            return false;


		}
	}
}
