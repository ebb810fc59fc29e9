using System.Collections.Generic;
using BansheeGz.BGDatabase.Editor;

namespace A
{
    /// <summary>Base of the selectors of this namespace: a list view shown in a popup (see BGListViewFieldBase); the subclass fills Provider</summary>
    internal abstract class SelectorA<T> : BGListViewFieldBase<T>
    {
        protected SelectorA() : base(null, () => new List<T>(), default)
        {
        }
    }
}
