/*
 * Builds a two-column table listing every value of an enum type: a name column and a toggle
 * showing whether getter's list contains the value. Toggling copies that list, adds or removes the
 * value and passes the copy to setter, leaving the list getter returned untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGEnumTable
    {
        //all values of the enum, each with a toggle: is it in the list the getter/setter keep?
        public BGEnumTable(Type enumType, Func<List<Enum>> getter, Action<List<Enum>> setter, Predicate<Enum> isDisabled = null) : base(null, null)
        {
            this.enumType = enumType;
            var values = enumType == null ? empty : Enum.GetValues(enumType).Cast<Enum>().ToList();
            Provider = () => values;
            // The name column is the widest name plus 10, but at least MinWidth.
            buttonWidth = values.Count == 0 ? MinWidth : Math.Max(MinWidth, values.Max(value => CalcWidth(value.ToString())) + 10);

            columnName = new ColumnString(enumType?.Name ?? "", value => value.ToString()) {GetWidth = () => buttonWidth};
            Add(columnName);
            Add(new ColumnBool("", value => getter()?.Contains(value) == true, (value, on) =>
            {
                var list = new List<Enum>(getter() ?? empty);
                if (on) list.Add(value);
                else list.Remove(value);
                setter(list);
            }) {GetWidth = () => ButtonSpace, IsDisabled = isDisabled});
        }
    }
}
