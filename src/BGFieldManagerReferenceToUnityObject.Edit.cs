/*
 * Draws a cell that stores a GameObject reference as an id: clicking pings the referenced object,
 * and dropping a GameObject on the cell stores its id.
 */
using System;
using UnityEditor;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerReferenceToUnityObject
    {
        //the reference cell: a button pinging the referenced GameObject(s); a GameObject dropped on it becomes the reference
        internal static void Edit<T>(BGFieldReferenceA<T> field, BGEntity entity, BGFieldViewContext fieldContext, BGId storedValue, T value, string label, Action ping)
        {
            // A click does nothing while no id is stored.
            if (GUILayout.Button(label, BGFieldManagerWithButtonA.GetButtonStyle(fieldContext.Last, !storedValue.IsEmpty), fieldContext.Options) && !storedValue.IsEmpty)
            {
                if (value == null) ShowMessage("No GameObject with id " + storedValue + " in the loaded scenes", true);
                else ping();
            }

            // GetLastRect must come right after the button, so the drop area covers the button.
            BGEditorUtility.DragArea<GameObject>(GUILayoutUtility.GetLastRect(), gameObject =>
            {
                var withId = gameObject.GetComponent<BGWithId>();
                if (withId == null)
                {
                    // A GameObject without the component gets one, through Undo so it can be
                    // undone, with a new id.
                    withId = (BGWithId) Undo.AddComponent(gameObject, typeof(BGWithId));
                    withId.Id = BGId.NewId;
                }

                field.SetStoredValue(entity.Index, withId.Id);
            });
        }
    }
}
