/*
 * Type list for a picker whose Provider returns every type while the filter is null or empty, and
 * otherwise only the entries whose display name contains the filter.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerUnityObjectRuntimeClasses
    {
        private partial class TypeListView
        {
            //type names containing the filter text
            public TypeListView(List<Tuple<string, Type>> types, Tuple<string, Type> selected)
            {
                InitSelected(selected);
                CustomNameProvider = type => type.Item1;
                _transferFocus = new BGTableFocusController.TransferFocus(true);
                // The lambda runs on each read, so a new _filter applies at once; the match
                // ignores case and keeps list order, e.g. "tex" matches "Texture2D" and
                // "RenderTexture".
                Provider = () => string.IsNullOrEmpty(_filter) ? types : types.FindAll(type => type.Item1.IndexOf(_filter, StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }
    }
}
