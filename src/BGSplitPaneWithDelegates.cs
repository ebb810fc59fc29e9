/*
 * Split pane whose left and right sides are both delegate-based views, created empty at
 * construction.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSplitPaneWithDelegates : BGSplitPane<BGViewWithDelegate, BGViewWithDelegate>
    {
        protected BGSplitPaneWithDelegates() : base(new BGViewWithDelegate(), new BGViewWithDelegate())
        {
        }
    }
}
