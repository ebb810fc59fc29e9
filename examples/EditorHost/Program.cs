// The example host: does Unity's part and no more. It loads the editor assembly, runs its
// [InitializeOnLoad] static constructors, lists the [MenuItem] paths, then reads commands from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEditor;

namespace EditorHost
{
    public class Host
    {
        public readonly Assembly EditorAssembly;
        public readonly Dictionary<string, MethodInfo> Menu = new Dictionary<string, MethodInfo>();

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
                    else method.Invoke(null, null);
                    return true;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    return true;
            }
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
