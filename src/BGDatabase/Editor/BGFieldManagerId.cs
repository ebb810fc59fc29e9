/*
 * Inline editor for BGId values, shown as a text field whose changed text is parsed into a new
 * BGId.
 */
using BansheeGz.BGDatabase;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Manager for BGId fields
    /// </summary>
    public class BGFieldManagerId : BGFieldManagerInlinedA<BGId>
    {
        /// <inheritdoc />
        protected override BGId ShowEditor(BGId value, BGFieldViewContext fieldContext)
        {
            return Show(value, fieldContext);
        }

        public static BGId Show(BGId value, BGFieldViewContext fieldContext)
        {
            var oldStrValue = value.ToString();
            var newStrValue = EditorGUILayout.TextField(oldStrValue, GetStyle(fieldContext), fieldContext.Options);

            // A new id is built only when the text changed. If the BGId constructor throws, the
            // exception is swallowed and the previous value is returned.
            try
            {
                if (newStrValue != oldStrValue)
                    value =  new BGId(newStrValue);
            }
            catch
            {
                // ignored
            }

            return value;
        }
    }
}
