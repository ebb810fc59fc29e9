using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    partial class BGListViewField
    {
        //the table's fields whose values fit the target type, filtered by the text box
        public BGListViewField(BGMetaEntity meta, Type targetType, BGDBField.FieldPath selected) : base(meta.Name, null, selected)
        {
            CustomNameProvider = ToLabel;
            filter = new BGTextFilter<BGDBField.FieldPath>(ToLabel);
            var paths = new List<BGDBField.FieldPath>();
            // A null targetType admits every field. Otherwise the field's value type must be
            // assignable to targetType.
            meta.ForEachField(field => paths.Add(new BGDBField.FieldPath(field)), field => targetType == null || targetType.IsAssignableFrom(field.ValueType));
            // Filters the fixed list built here.
            Provider = () => filter.Filter(paths);
        }
    }
}
