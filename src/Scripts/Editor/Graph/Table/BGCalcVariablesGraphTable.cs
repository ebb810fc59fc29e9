/*
 * Builds the columns of the graph editor's variables table: a delete-button service column first,
 * then name, type, public and value. It then replaces the name column's setter so that a rejected
 * rename shows the exception message instead of throwing.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGCalcVariablesGraphTable : BGCalcVariablesTable
    {
        protected override void AddColumns()
        {
            Add(new ColumnWithButton(BGDBMesseges.PlsDelete, () => BGStyle.ButtonDelete, var => BGDBMesseges.Delete, OnDeleteVar)
            {
                IsServiceColumn = true, GetWidth = () => BGEditorUtility.MinRowHeight
            });
            AddColumnName();
            AddColumnType();
            AddColumnPublic();
            AddColumnValue();

            ((ColumnString) FindColumn(column => column.Name == BGDBMesseges.Name)).Setter = (var, s) =>
            {
                try
                {
                    var.Name = s;
                }
                catch (Exception e)
                {
                    // A setter that throws, for example on an invalid name, leaves the variable
                    // unchanged and reports the message to the user.
                    BGEditorUtility.ShowInfo(true, e.Message);
                }
            };
        }
    }
}
