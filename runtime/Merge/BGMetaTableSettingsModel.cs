using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>The editor's settings of one table view: column widths and order, filter, sorting, row height and column presets</summary>
    [Serializable]
    public class BGMetaTableSettingsModel
    {
        /// <summary>A named set of hidden, ordered and pinned columns</summary>
        [Serializable]
        public class ColumnsPreset
        {
            public string Name;
            public List<string> HiddenColumns = new List<string>();
            public List<string> OrderFields = new List<string>();
            public List<string> PinnedColumns = new List<string>();
        }

        [Serializable]
        private class ColumnWidth
        {
            public string FieldId;
            public float Width;
        }

        public float WidthId = 40f;
        public float WidthName = 100f;
        public float RowHeight = 20f;
        public bool FilterEnabled;
        public string Filter;
        public string[] FilterPresets;
        public int ActiveFilterPreset = -1;
        public string SortFieldId;
        public bool SortFieldOrder;
        public string NameFieldIdString;
        public string CellRenderer;

        /// <summary>Whether the advanced entity chooser is used</summary>
        public bool ACF;

        public List<string> HiddenColumns = new List<string>();
        public List<string> OrderFields = new List<string>();
        public List<string> PinnedColumns = new List<string>();

        /// <summary>Hidden fields as saved by earlier versions (moved to HiddenColumns on load)</summary>
        public List<string> HiddenFields = new List<string>();

        /// <summary>Column presets</summary>
        public List<ColumnsPreset> CP = new List<ColumnsPreset>();

        /// <summary>Index of the active preset in CP (-1: none, the columns above are used)</summary>
        public int ActivePreset = -1;

        [UnityEngine.SerializeField] private List<ColumnWidth> columnWidths = new List<ColumnWidth>();

        /// <summary>The field shown as the row name (empty: the name field)</summary>
        public BGId NameFieldId
        {
            get { return BGId.TryParse(NameFieldIdString, out var id) ? id : BGId.Empty; }
            set { NameFieldIdString = value.IsEmpty ? null : value.ToString(); }
        }

        public float GetColumnWidth(BGId fieldId, float defaultValue)
        {
            var key = fieldId.ToString();
            var width = columnWidths.Find(column => column.FieldId == key);
            return width == null ? defaultValue : width.Width;
        }

        public void SetColumnWidth(BGId fieldId, float value)
        {
            var key = fieldId.ToString();
            var width = columnWidths.Find(column => column.FieldId == key);
            if (width == null) columnWidths.Add(width = new ColumnWidth { FieldId = key });
            width.Width = value;
        }
    }
}
