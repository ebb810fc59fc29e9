// The example host: does Unity's part and no more. It loads the editor assembly, runs its
// [InitializeOnLoad] static constructors, lists the [MenuItem] paths, then reads commands from standard input
// and prints what each frame drew. It works in its current folder as the Unity project (Assets/ there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEditor;
using UnityEngine;
using UnityStandIn;

namespace EditorHost
{
    public class Host
    {
        public readonly Assembly EditorAssembly;
        public readonly Dictionary<string, MethodInfo> Menu = new Dictionary<string, MethodInfo>();
        private UnityEditor.Editor inspector;

        public Host()
        {
            EditorAssembly = Assembly.Load("BGDatabaseEditor");
            foreach (var type in EditorAssembly.GetTypes())
            {
                if (type.GetCustomAttribute<InitializeOnLoadAttribute>() != null) RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (var item in method.GetCustomAttributes<MenuItem>())
                    if (!item.validate) Menu[item.menuItem] = method;
            }
            Windows.Tick();
        }

        /// <summary>runs one command, writing what it shows to output; false on quit</summary>
        public bool Run(string line, TextWriter output)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "menu":
                    if (argument == null || !Menu.TryGetValue(argument, out var method)) output.WriteLine("no menu item: " + argument);
                    else
                    {
                        method.Invoke(null, null);
                        Show(output);
                    }
                    return true;
                case "show":
                    Show(output);
                    return true;
                case "click":
                    Imgui.Click(int.Parse(argument));
                    Show(output);
                    return true;
                case "set":
                    var setParts = argument.Split(new[] { ' ' }, 2);
                    Imgui.Set(int.Parse(setParts[0]), setParts.Length > 1 ? setParts[1] : "");
                    Show(output);
                    return true;
                case "key":
                    Imgui.Key((KeyCode) Enum.Parse(typeof(KeyCode), argument, true));
                    Show(output);
                    return true;
                case "choose":
                    Imgui.Choose(int.Parse(argument));
                    Show(output);
                    return true;
                case "play":
                    Windows.EnterPlayMode();
                    Show(output);
                    return true;
                case "stop":
                    Windows.ExitPlayMode();
                    Show(output);
                    return true;
                case "close":
                    if (inspector != null) inspector = null;
                    else if (Windows.Top != null) Windows.Top.Close();
                    Show(output);
                    return true;
                case "inspect":
                    var componentType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == argument);
                    if (componentType == null) output.WriteLine("no type: " + argument);
                    else
                    {
                        inspector = Windows.Inspect(componentType);
                        Show(output);
                    }
                    return true;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    return true;
            }
        }

        /// <summary>one frame of the inspector or the top window, printed as numbered controls</summary>
        public void Show(TextWriter output)
        {
            Windows.Tick();
            if (inspector != null) Imgui.Frame(inspector.OnInspectorGUI, new Rect(0, 0, 400, 800));
            else if (Windows.Top != null) Windows.Draw(Windows.Top);
            else
            {
                output.WriteLine("no window");
                return;
            }
            output.WriteLine("== " + (inspector != null ? inspector.GetType().Name : Windows.Top.titleContent?.text ?? Windows.Top.GetType().Name));
            foreach (var control in Imgui.Controls) output.WriteLine(control.Index + " " + control.Kind + (string.IsNullOrEmpty(control.Label) ? "" : " [" + control.Label + "]") + (control.Value == null ? "" : " = " + control.Value));
            if (Imgui.Menu != null) output.WriteLine("menu: " + Imgui.DescribeMenu());
        }

        public static void Main()
        {
            var host = new Host();
            Console.WriteLine("menu items:");
            foreach (var path in host.Menu.Keys.OrderBy(p => p)) Console.WriteLine("  " + path);
            string line;
            while ((line = Console.ReadLine()) != null && host.Run(line, Console.Out))
            {
            }
        }
    }
}
