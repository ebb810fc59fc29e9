/*
 * Manager for Color lists; each element is drawn with the single-color editor from
 * BGFieldManagerColor.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListColor : BGFieldManagerListA<Color>
    {
        protected override Boolean UseCustomGui => true;

        protected override Boolean CustomGui(BGFieldViewContext context, BGEntity entity, BGField field, ListItemValue value)
        {
            var result = false;
            BGFieldManagerColor.ShowEditor(context, value.Value, col =>
                {
                    result = true;
                    // On a change the list is read, one element is replaced, and the list is
                    // written back through the field setter. result becomes true so the caller
                    // knows the value changed.
                    var f = (BGFieldListColor) field;
                    var list = f[entity.Index];
                    list[value.Index] = col;
                    f[entity.Index] = list;
                }
            );
            return result;
        }
    }
}
