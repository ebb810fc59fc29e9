/*
 * Bool cell manager that draws a toggle with an empty label, styled by whether it is the last
 * cell. Show is static so the list and nullable bool managers reuse it.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerBool : BGFieldManagerInlinedA<Boolean>
    {
        protected override Boolean ShowEditor(Boolean value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

        public static Boolean Show(Boolean value, BGFieldViewContext fieldContext) => GUILayout.Toggle(value, BGMetaConst.Get().Editor_field_empty, fieldContext.Last ? BGStyle.CellToggle : BGStyle.CellToggleLB, fieldContext.Options);
    }
}
