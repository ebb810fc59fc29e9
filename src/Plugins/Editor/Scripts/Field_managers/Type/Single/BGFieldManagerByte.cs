/*
 * Byte cell manager that edits through an int field, since there is no byte field.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerByte : BGFieldManagerInlinedA<Byte>
    {
        protected override Byte ShowEditor(Byte value, BGFieldViewContext fieldContext) => Show(value, fieldContext);

        public static Byte Show(Byte value, BGFieldViewContext fieldContext)
        {
            var result = EditorGUILayout.IntField(value, GetStyle(fieldContext), fieldContext.Options);

            // Out-of-range input is rejected: typing 300 or -1 keeps the previous value.
            return result < Byte.MinValue || result > Byte.MaxValue ? value : (Byte) result;
        }
    }
}
