// Stand-in for Unity's API (host surface): the open editor windows, drawing them, the editor's tick, play mode, dialog answers and inspectors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityStandIn
{
    /// <summary>
    /// Keeps the open windows, with the last one on top, and runs drawing, the editor tick, play
    /// mode and inspectors by reflection. Draw focuses a window on a pending click and redraws it
    /// for at most four frames while it asks for a repaint and stays open. Tick clears delayCall
    /// before running it, so calls queued during the tick wait for the next one.
    /// </summary>
    public static class Windows
    {
        public static readonly List<EditorWindow> Open = new List<EditorWindow>();

        public static bool DialogAnswer = true;

        public static int DialogComplexAnswer;

        public static string PanelAnswer = "";

        public static EditorWindow Top
        {
            get { return Open.Count == 0 ? null : Open[Open.Count - 1]; }
        }

        public static void Draw(EditorWindow window)
        {
            var onGui = Message(window, "OnGUI");
            // as in Unity, a click in a window focuses it
            if (Imgui.ClickPending)
            {
                window.Focus();
            }
            // as Unity does, a window that asks for a repaint while drawing gets another frame (a few at most)
            for (var frame = 0; frame < 4; frame++)
            {
                window.RepaintRequested = false;
                // as in Unity, the IMGUI containers of the window's element tree draw in the same frame
                Imgui.Frame(() =>
                {
                    // as in Unity, a window closed while drawing gets no more events
                    if (!Open.Contains(window)) return;
                    onGui?.Invoke();
                    foreach (var container in window.rootVisualElement.Query<IMGUIContainer>().ToList()) container.onGUIHandler?.Invoke();
                }, window.position);
                if (!window.RepaintRequested || !Open.Contains(window))
                {
                    break;
                }
            }
        }

        public static void Tick()
        {
            var delayed = EditorApplication.delayCall;
            EditorApplication.delayCall = null;
            delayed?.Invoke();
            EditorApplication.update?.Invoke();
        }

        public static void EnterPlayMode()
        {
            if (!EditorApplication.isPlaying)
            {
                EditorApplication.ChangePlayMode(true);
            }
        }

        public static void ExitPlayMode()
        {
            if (EditorApplication.isPlaying)
            {
                EditorApplication.ChangePlayMode(false);
            }
        }

        public static Editor Inspect(Type componentType)
        {
            return Inspect(new GameObject(componentType.Name).AddComponent(componentType));
        }

        /// <summary>the editor of a component, drawn in the inspector</summary>
        public static Editor Inspect(Component component)
        {
            var editor = (Editor)Activator.CreateInstance(EditorFor(component.GetType()) ?? typeof(Editor), true);
            editor.target = component;
            Message(editor, "OnEnable")?.Invoke();
            return editor;
        }

        private static Type EditorFor(Type componentType)
        {
            var editors = LoadedTypes().Where(type => typeof(Editor).IsAssignableFrom(type) && !type.IsAbstract).ToList();
            for (var inspected = componentType; inspected != null; inspected = inspected.BaseType)
            {
                var found = editors.FirstOrDefault(type => type.GetCustomAttributes<CustomEditor>(false)
                    .Any(attribute => attribute.inspectedType == inspected && (inspected == componentType || attribute.editorForChildClasses)));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static Action Message(object target, string name)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return (Action)method.CreateDelegate(typeof(Action), target);
                }
            }
            return null;
        }

        internal static IEnumerable<Type> LoadedTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(assembly => !assembly.IsDynamic).SelectMany(assembly =>
            {
                try
                {
                    return assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    return e.Types.Where(type => type != null).ToArray();
                }
            });
        }
    }
}
