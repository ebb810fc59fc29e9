using System;
using A;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup table to choose a field path of a table together with a converting function (field builder of a field binder)</summary>
    class BGListViewFieldBuilder
    {
        private readonly FieldFunctionTable table;

        /// <summary>
        /// Receives the chosen path and function, or null when the choice was cleared.
        /// </summary>
        public Action<Chain> OnSelect;

        public BGListViewFieldBuilder(BGMetaEntity meta, Type targetType, BGDBField.FieldPath selected, Action onDraw)
        {
            table = new FieldFunctionTable(meta, targetType, selected, onDraw)
            {
                OnSelect = row => OnSelect?.Invoke(row == null ? null : new Chain(row.Path, row.Function))
            };
        }

        public void OnGui(BGPopup popup)
        {
            table.PopupGui(popup);
        }

        public void RequestClose()
        {
            table.RequestClose();
        }

        /// <summary>The chosen field path and the function applied to its value (null: none)</summary>
        public class Chain
        {
            public Chain(BGDBField.FieldPath buildedField, BGFBFuntion function)
            {
                BuildedField = buildedField;
                Function = function;
            }

            public BGDBField.FieldPath BuildedField { get; }

            public BGFBFuntion Function { get; }
        }
    }
}
