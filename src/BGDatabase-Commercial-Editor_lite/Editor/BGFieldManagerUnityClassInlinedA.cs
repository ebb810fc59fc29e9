/*
 * Base for inline editors of class-typed values such as curves and gradients. An empty cell shows
 * an Add button that creates a fresh instance, and a filled cell splits into an editor area and a
 * remove button. Subclasses supply only Edit, which draws the value into a given rect.
 */
using BansheeGz.BGDatabase;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Convenient abstract editor for a type defined with UnityClass/UnityEnum attribute
    /// </summary>
    public abstract class BGFieldManagerUnityClassInlinedA<T>: BGFieldManagerA  where T : class,  new(){
        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity, BGFieldViewContext fieldContext) {
            var manager = (BGFieldContract<T>) field;

            var value = manager[entity.Index];

            if (value == null) {
                if (GUILayout.Button("Add", fieldContext.Last ? BGStyle.CellButton : BGStyle.CellButtonLB,
                    fieldContext.Options)) {
                    manager[entity.Index] = new T();
                }

                return;
            }
            // The editor area takes the full width minus MinRowHeight and the remove button gets
            // MinRowHeight, so together they fill the cell.
            fieldContext.WithWidthHeight(fieldContext.Width - BGEditorUtility.MinRowHeight, fieldContext.Height, Gui);
            fieldContext.WithWidthHeight(BGEditorUtility.MinRowHeight, fieldContext.Height, Remove);

            void Gui() {
                GUILayout.Label("", fieldContext.Last? BGStyle.Cell : BGStyle.CellLB, fieldContext.Options);
                var rect = GUILayoutUtility.GetLastRect();
                var scRect = new Rect(rect.x + 2, rect.y + 2, rect.width - 4, rect.height - 4);

                EditorGUI.BeginChangeCheck();
                var a = Edit(scRect, value);
                if (EditorGUI.EndChangeCheck()) {
                    manager[entity.Index] = a;
                }
            }
            void Remove() {
                if (!BGEditorUtility.RemoveButton(fieldContext)) return;
                // For a class type, default is null, so the next draw shows the Add button again.
                manager[entity.Index] = default;
            }
        }

        protected abstract T Edit(Rect position, T value);
    }
}
