using System;
using System.Collections.Generic;

namespace BansheeGz.BGDatabase.Editor
{
    //the forms in which the lists of other versions build a list view
    public partial class BGListView<T>
    {
        public BGListView() : this(null, (Func<List<T>>) null)
        {
        }

        public BGListView(Func<List<T>> provider, Func<T, string> nameProvider, T selected = default) : this(null, provider, selected)
        {
            customNameProvider = nameProvider;
        }
    }
}
