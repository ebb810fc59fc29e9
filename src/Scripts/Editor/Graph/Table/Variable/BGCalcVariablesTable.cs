/*
 * A base table view listing a calc graph's variables. Each protected helper adds one column and
 * keeps that column's width in a private field through GetWidth and SetWidth delegates. Subclasses
 * override AddColumns to choose the columns; the base shows name, type and value. Header drawing
 * is delegated to OnHeaderDrawDelegate. Owners set MarkDirtyRepaint and OnBeforeVarDelete to hook
 * repaints and deletions.
 */
using System;
using JetBrains.Annotations;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    [PublicAPI]
    public partial class BGCalcVariablesTable : BGTableView<BGCalcVar>
    {
        public const string PublicColumnName = "Public";
        public const string ValueColumnName = "Value";
        
        protected readonly BGCalcGraph graph;

        public Action OnHeaderDrawDelegate, MarkDirtyRepaint;

        public Action<BGCalcVar> OnBeforeVarDelete;
        
        /// <summary>
        /// The name column stores its width in orderColumnWidth, and the value column stores its
        /// width in nameColumnWidth. nameColumnWidth has no initializer, so it starts at 0, while
        /// the others start at the minimum row height.
        /// </summary>
        private float orderColumnWidth = BGEditorUtility.MinRowHeight, typeColumnWidth = BGEditorUtility.MinRowHeight, publicColumnWidth= BGEditorUtility.MinRowHeight, valueColumnWidth = BGEditorUtility.MinRowHeight, nameColumnWidth;
        
        protected virtual void AddColumns()
        {
            AddColumnName();
            AddColumnType();
            AddColumnValue();
        }
        
        protected void AddColumnValue()
        {
            // Editing a value cell is dispatched to the editor registered for the variable's type
            // code; the cell assumes every row is a BGCalcVarA.
            Add(new Column(BGDBMesseges.Value)
            {
                GetWidth = () => nameColumnWidth, SetWidth = width => nameColumnWidth = width,
                Gui = (variable, viewContext) => BGCalcVarEditorA.Get(((BGCalcVarA) variable).TypeCode.TypeCode).Edit(variable, viewContext)
            });
        }

        protected void AddColumnPublic()
        {
            // The checkbox writes straight to the variable's IsPublic flag.
            Add(new ColumnBool(PublicColumnName, variable => variable.IsPublic, (variable, b) => variable.IsPublic = b)
                {GetWidth = () => publicColumnWidth, SetWidth = width => publicColumnWidth = width});
        }

        protected void AddColumnType()
        {
            // The type column shows only the type code's title, so there is no setter and the cell
            // cannot be edited.
            Add(new ColumnString(BGDBMesseges.Type, variable => ((BGCalcVarA) variable).TypeCode.TypeTitle)
                {GetWidth = () => typeColumnWidth, SetWidth = width => typeColumnWidth = width});
        }

        protected void AddColumnName()
        {
            Add(new ColumnString(BGDBMesseges.Name, variable => variable.Name)
                {IsDelayed = true, GetWidth = () => orderColumnWidth, SetWidth = width => orderColumnWidth = width});
        }

        protected override void OnHeaderDraw()
        {
            // With no delegate assigned, the header draws nothing extra.
            OnHeaderDrawDelegate?.Invoke();
        }
    }
}
