/*
 * Holds two-dimensional bool arrays and keeps per-field settings. A private Settings object holds
 * the default size and the axis flag. The three properties write into that object through
 * ChangeSetting, and ConfigToString and ConfigFromString move it to and from JSON with
 * JsonUtility. Each value becomes one line of text and back again, and the reader checks the
 * text's shape before it builds the array.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Two-dimensional arrays of booleans; the settings give the size of a new value and whether rows and columns are swapped</summary>
    [FieldDescriptor(Name = "bool2d", Folder = "Primitive", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerBool2d")]
    public class BGFieldBool2d : BGFieldMutableA<bool[,]>
    {
        /// <summary>
        /// This is initialized so the properties work before any config is read. ConfigFromString
        /// replaces the whole object rather than setting its fields.
        /// </summary>
        private Settings settings = new Settings();

        public BGFieldBool2d(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldBool2d(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public int DefaultRows
        {
            get { return settings.DefaultRows; }
            // ChangeSetting receives the field by ref, so it can write directly into the shared
            // Settings instance.
            set { ChangeSetting(ref settings.DefaultRows, value); }
        }

        public int DefaultColumns
        {
            get { return settings.DefaultColumns; }
            set { ChangeSetting(ref settings.DefaultColumns, value); }
        }

        public bool SwapAxis
        {
            get { return settings.SwapAxis; }
            set { ChangeSetting(ref settings.SwapAxis, value); }
        }

        public override string ConfigToString()
        {
            return JsonUtility.ToJson(settings);
        }

        public override void ConfigFromString(string config)
        {
            // A null or empty config resets to a new Settings with 0 rows, 0 columns and no swap.
            // When JSON is given, any field missing from the text keeps those same zero and false
            // values.
            settings = string.IsNullOrEmpty(config) ? new Settings() : JsonUtility.FromJson<Settings>(config);
        }

        /// <summary>"rows;columns;" then one '0' or '1' per cell, row by row</summary>
        protected override string ConvertToString(bool[,] value)
        {
            // GetLength(0) is the row count and GetLength(1) is the column count. For example, the
            // 2x3 array {{true,false,true},{false,false,true}} becomes "2;3;101001".
            var rows = value.GetLength(0);
            var columns = value.GetLength(1);
            var builder = new StringBuilder().Append(rows).Append(';').Append(columns).Append(';');
            for (var i = 0; i < rows; i++)
            {
                for (var j = 0; j < columns; j++) builder.Append(value[i, j] ? '1' : '0');
            }
            return builder.ToString();
        }

        protected override bool[,] ConvertFromString(string value)
        {
            // The cell digits contain no ';', so valid text splits into exactly three parts:
            // "2;3;101001" gives "2", "3" and "101001".
            var parts = value.Split(';');
            BGException.ThrowIf(parts.Length != 3, "Can not read a 2d array from [{0}]", value);
            // int.Parse throws a FormatException if a count is not a number.
            var rows = int.Parse(parts[0], CultureInfo.InvariantCulture);
            var columns = int.Parse(parts[1], CultureInfo.InvariantCulture);
            // The cell text must have exactly rows*columns characters, so "2;3;1010" is rejected
            // here.
            BGException.ThrowIf(parts[2].Length != rows * columns, "Can not read a 2d array from [{0}]", value);
            var result = new bool[rows, columns];
            for (var i = 0; i < rows; i++)
            {
                // Cell (i, j) is at index i * columns + j, matching the writer's row-by-row order.
                // In "2;3;101001", cell (1, 2) is at index 5, which is '1'. Any character other
                // than '1' reads as false.
                for (var j = 0; j < columns; j++) result[i, j] = parts[2][i * columns + j] == '1';
            }
            return result;
        }

        /// <summary>
        /// JsonUtility writes and reads only the public fields of a [Serializable] class like this
        /// one.
        /// </summary>
        [Serializable]
        private class Settings
        {
            public int DefaultRows;
            public int DefaultColumns;
            public bool SwapAxis;
        }
    }
}
