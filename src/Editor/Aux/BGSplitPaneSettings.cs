/*
 * Builds the settings tab of the main window. It finds every implementation of BGSettingsViewI
 * that is also a BGView, creates one instance of each and sorts them by Order. Their names fill
 * the list on the left, and choosing an item shows its view on the right. The width of the left
 * pane is read from, and written to, the shared settings model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Settings tab of the main window: the list of the settings views (every class implementing BGSettingsViewI, by Order) on the left,
    /// the chosen view on the right
    /// </summary>
    public class BGSplitPaneSettings : BGSplitPaneWithDelegates
    {
        private const string Settings = "Settings";

        public BGSplitPaneSettings()
        {
            var views = new List<BGSettingsViewI>();
            foreach (var type in BGUtil.GetAllImplementations(typeof(BGSettingsViewI)))
            {
                // The list item stores the view as a BGView, so an implementation that is not one
                // is skipped here instead of failing in the cast below.
                if (!typeof(BGView).IsAssignableFrom(type)) continue;
                try
                {
                    // Activator.CreateInstance needs a parameterless constructor. A type that
                    // throws is logged and left out, so one failing view does not stop the tab
                    // from opening.
                    views.Add((BGSettingsViewI) Activator.CreateInstance(type));
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            // List.Sort is not stable, so views with equal Order values may appear in any order
            // between them.
            views.Sort((view1, view2) => view1.Order.CompareTo(view2.Order));
            var items = views.ConvertAll(view => new BGListViewWithView.ListItemWithView(view.Name, (BGView) view));
            var list = new BGListViewWithView(Settings, items)
            {
                OnSelect = item => RightView.Delegate = item?.View
            };
            LeftView.Delegate = list;
            // With no views, the list stays empty and nothing is selected or shown on the right.
            if (items.Count == 0) return;
            list.InitSelected(items[0]);
            RightView.Delegate = items[0].View;
        }

        public override float GetLeftWidth()
        {
            return BGSettingsEditor.Model.SettingsLeftWidth;
        }

        public override void SetLeftWidth(float width)
        {
            BGSettingsEditor.Model.SettingsLeftWidth = width;
            // FireChange tells settings listeners that the model changed after the width was
            // stored.
            BGSettingsEditor.FireChange();
        }
    }
}
