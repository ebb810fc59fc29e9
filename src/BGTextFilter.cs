using System;
using A;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Filter text box for a list: keeps the items whose text contains the filter (case-insensitive)</summary>
    class BGTextFilter<T> : FilterField<T>
    {
        /// <summary>
        /// A null item text counts as empty, and an empty filter matches every item.
        /// </summary>
        public BGTextFilter(Func<T, string> toText) : base((item, filter) => (toText(item) ?? "").IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
        {
        }
    }
}
