/*
 * Edits a field that references one scene object through its BGWithId component, and lets other
 * editors find every BGWithId in the open scenes. Editing hands the stored id, the resolved
 * object, a label and a ping callback to a shared Edit routine. Find first tries a generic
 * object-search method on UnityEngine.Object, located by reflection and cached, and falls back to
 * walking the loaded scenes. A static floating message, started by ShowMessage, is advanced by
 * PostProcess until it finishes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGFieldManagerReferenceToUnityObject :
        BGFieldManagerReferenceA<BGWithId>, BGFieldManagerA.FieldPostProcessor
    {
        private static BGEditorUtility.EditorFloatingEffect floatingEffect;
        private static MethodInfo findObjectsMethod;
        private static bool findObjectsMethodResolved;

        public override bool CanReceiveKeyboardFocus => false;

        public override void Edit(BGEntityViewContext context, BGField field, BGEntity entity,
            BGFieldViewContext fieldContext)
        {
            var referenceToUnityObject = (BGFieldReferenceToUnityObject)field;
            var storedValue = referenceToUnityObject.GetStoredValue(entity.Index);
            var value = referenceToUnityObject[entity.Index];


            // The label is the stored id's text; the callback pings and selects the object the id
            // resolves to.
            Edit(referenceToUnityObject, entity, fieldContext, storedValue, value, storedValue.ToString(),
                () =>
                {
                    EditorGUIUtility.PingObject(value.gameObject);
                    Selection.activeGameObject = value.gameObject;
                });
        }


        public static BGWithId[] Find()
        {
            try
            {
                // The resolved flag makes the reflection lookup run once even when it finds
                // nothing, so a missing method is not searched for on every call.
                if (findObjectsMethod == null && !findObjectsMethodResolved)
                {
                    findObjectsMethodResolved = true;
                    var method = typeof(UnityEngine.Object).GetMethod(va.apa.SA(),
                        new[] { typeof(bool) });
                    if (method != null)
                        findObjectsMethod = method.MakeGenericMethod(typeof(BGWithId));
                }


                if (findObjectsMethod != null)
                    return findObjectsMethod.Invoke(null, new object[] { true }) as BGWithId[];
            }
            catch
            {
                // ignored
            }

            // Reached when the method is missing or its call throws.
            return CollectFromLoadedScenes();
        }

        private static BGWithId[] CollectFromLoadedScenes()
        {
            var list = new List<BGWithId>();
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                var sceneAt = SceneManager.GetSceneAt(i);
                if (!sceneAt.isLoaded) continue;
                var rootGameObjects = sceneAt.GetRootGameObjects();
                foreach (var gameObject in rootGameObjects)
                    list.AddRange(gameObject.GetComponentsInChildren<BGWithId>(true));
            }

            return list.ToArray();
        }

        public void PostProcess()
        {
            if (floatingEffect == null) return;
            // Process returning false means the effect is over, so it is released.
            if (!floatingEffect.Process()) floatingEffect = null;
        }

        private static void ShowMessage(string message, bool error = false)
        {
            floatingEffect = new BGEditorUtility.EditorFloatingEffect(BGRepoWindow.Instance, message, 0.3f)
            {
                Error = error
            };
            // Needs a current GUI event to read the mouse position.
            floatingEffect.Start(Event.current.mousePosition);
        }
    }
}
