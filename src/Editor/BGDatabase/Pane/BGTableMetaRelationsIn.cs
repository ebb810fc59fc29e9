/*
 * Column layout for a table of objects that refer to a meta: id, name, owning table name and
 * relation kind. Each resizable column reads its width from editor settings and writes it back
 * with FireChange. The table-name column casts each row to BGField, so rows must be fields.
 */
using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// In index table
    /// </summary>
    public partial class BGTableMetaRelationsIn : BGTableView<BGObjectWithNameI>
    {
        private int from;

        public BGTableMetaRelationsIn(Func<List<BGObjectWithNameI>> provider): base(null, provider)
        {
            Add(new ColumnId(GetId(),relation=>relation.Id )
            {
                GetWidth = () => BGSettingsEditor.Model.ColumnWidthRelationInId,
                SetWidth = w =>
                {
                    BGSettingsEditor.Model.ColumnWidthRelationInId = w;
                    BGSettingsEditor.FireChange();
                }
            });
            Add(new ColumnString(GetName(), field => field.Name, null)
            {
                GetWidth = () => BGSettingsEditor.Model.ColumnWidthRelationInName,
                SetWidth = w =>
                {
                    BGSettingsEditor.Model.ColumnWidthRelationInName = w;
                    BGSettingsEditor.FireChange();
                },
                Tooltip = () => GetNameTooltip()
            });
            Add(new ColumnString(GetTableName(), field => ((BGField)field).Meta.Name, null)
            {
                GetWidth = () => BGSettingsEditor.Model.ColumnWidthRelationInFrom,
                SetWidth = w =>
                {
                    BGSettingsEditor.Model.ColumnWidthRelationInFrom = w;
                    BGSettingsEditor.FireChange();
                },
                Tooltip = () => GetTableNameTooltip()
            });
            // Shows the many-to-many label for BGManyTablesRelationI rows and the many-to-one
            // label otherwise; its width is fixed at 40 and has no setter.
            Add(new ColumnString(GetFromTo(), field => field is BGManyTablesRelationI ? GetMany2Many() : GetMany2One(), null)
            {
                GetWidth = () => 40,
                Tooltip = () => GetFromToTooltip()
            });
        }
    }
}
