/*
 * Edits a nullable color field by reusing the shared inline color picker. Because CustomGui is
 * true, drawing happens in ShowCustomGui, whose setter writes straight into the entity's row, and
 * Edit simply returns its input.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldColorNullable
    /// </summary>
    public class BGFieldManagerColorNullable:BGFieldManagerNullableA<Color>
    {
        protected override bool CustomGui => true;

        protected override void ShowCustomGui(BGField field, BGEntity entity, Color value, BGFieldViewContext context)
        {
            BGFieldManagerColor.ShowEditor(context, value, a => ((BGFieldColorNullable) field)[entity.Index] = a);
        }

        protected override Color Edit(Color value, BGFieldViewContext fieldContext)
        {
            return value;
        }
    }
}
