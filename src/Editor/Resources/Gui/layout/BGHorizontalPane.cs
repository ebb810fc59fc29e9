/*
 * Lays out all child views side by side in one horizontal group, drawn in the order of Children.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGHorizontalPane : BGLayoutPane
    {
        public override void Gui()
        {
            BGEditorUtility.Horizontal(ChildrenGui);
        }

        private void ChildrenGui()
        {
            Children.ForEach(a => a.Gui());
        }
    }
}
