// The example host: does Unity's part and no more. It loads the editor assembly, compiles and loads the project's own
// scripts (Assets/**/*.cs), runs the [InitializeOnLoad] static constructors, lists the [MenuItem] paths, then reads commands
// from standard input and prints what each frame drew. It works in its current folder as the Unity project (Assets/ there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using UnityEditor;
using UnityEditor.Experimental.GraphView;
using UnityEngine;
using UnityEngine.UIElements;
using UnityStandIn;

namespace EditorHost
{
    public class Host
    {
        public readonly Assembly EditorAssembly;
        public readonly Dictionary<string, MethodInfo> Menu = new Dictionary<string, MethodInfo>();
        private UnityEditor.Editor inspector;
        // the editors of the components added to the inspected GameObject, drawn below its own, as Unity's inspector does
        private readonly List<UnityEditor.Editor> addedInspectors = new List<UnityEditor.Editor>();
        private int windowsBelowInspector;

        public Host()
        {
            EditorAssembly = Assembly.Load("BGDatabaseEditor");
            var scripts = CompileScripts(Console.Out);
            foreach (var type in EditorAssembly.GetTypes().Concat(scripts?.GetTypes() ?? Type.EmptyTypes))
            {
                if (type.GetCustomAttribute<InitializeOnLoadAttribute>() != null) RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (var item in method.GetCustomAttributes<MenuItem>())
                    if (!item.validate) Menu[item.menuItem] = method;
            }
            Windows.Tick();
        }

        /// <summary>as Unity does, compiles every *.cs under Assets/ against the loaded assemblies and loads the result; prints compile errors</summary>
        public static Assembly CompileScripts(TextWriter output)
        {
            var files = Directory.Exists(Application.dataPath) ? Directory.GetFiles(Application.dataPath, "*.cs", SearchOption.AllDirectories) : new string[0];
            if (files.Length == 0) return null;
            var trees = files.Select(file => CSharpSyntaxTree.ParseText(File.ReadAllText(file), new CSharpParseOptions(LanguageVersion.CSharp9), "Assets" + file.Substring(Application.dataPath.Length)));
            var references = ((string) AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator).Select(file => MetadataReference.CreateFromFile(file));
            var compilation = CSharpCompilation.Create("Assembly-CSharp", trees, references, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using var image = new MemoryStream();
            var result = compilation.Emit(image);
            foreach (var error in result.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error)) output.WriteLine(error);
            return result.Success ? Assembly.Load(image.ToArray()) : null;
        }

        /// <summary>runs one command, writing what it shows to output; false on quit. As Unity does, an exception is logged and the host goes on</summary>
        public bool Run(string line, TextWriter output)
        {
            try
            {
                return RunCommand(line, output);
            }
            catch (Exception e)
            {
                Imgui.Error = e is TargetInvocationException ? e.InnerException : e;
                output.WriteLine("Exception: " + Imgui.Error);
                return true;
            }
        }

        private bool RunCommand(string line, TextWriter output)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "":
                    return true;
                case "quit":
                    // as Unity does before it closes, the editor's pending updates run (a delayed save)
                    for (var i = 0; i < 10; i++) Windows.Tick();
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
                    // click N [right]: with the right mouse button
                    var clickParts = argument.Split(' ');
                    Imgui.Click(int.Parse(clickParts[0]), clickParts.Length > 1 && clickParts[1] == "right" ? 1 : 0);
                    Show(output);
                    return true;
                case "set":
                    var setParts = argument.Split(new[] { ' ' }, 2);
                    Imgui.Set(int.Parse(setParts[0]), setParts.Length > 1 ? setParts[1].Replace("\\n", "\n") : "");
                    Show(output);
                    return true;
                case "key":
                    // key [ctrl+]KEYCODE [N]: with Ctrl held, the mouse over control N
                    var keyParts = argument.Split(' ');
                    var ctrl = keyParts[0].StartsWith("ctrl+", StringComparison.OrdinalIgnoreCase);
                    Imgui.Key((KeyCode) Enum.Parse(typeof(KeyCode), ctrl ? keyParts[0].Substring(5) : keyParts[0], true), ctrl, keyParts.Length > 1 ? int.Parse(keyParts[1]) : -1);
                    Show(output);
                    return true;
                case "drag":
                    // drag N[r|b] [M]: press on control N (its right or bottom edge) and move; released over control M (or later by `drop M`)
                    var dragParts = argument.Split(' ');
                    var edge = dragParts[0].Last();
                    var grip = edge == 'r' ? new Vector2(1, 0.5f) : edge == 'b' ? new Vector2(0.5f, 1) : (Vector2?) null;
                    Imgui.Drag(int.Parse(dragParts[0].TrimEnd('r', 'b')), dragParts.Length > 1 ? int.Parse(dragParts[1]) : -1, grip);
                    Show(output);
                    return true;
                case "drop":
                    // drop [OBJECTNAME] M: releases the drag over control M, or drops the scene GameObject of that name there
                    var target = int.Parse(argument.Substring(argument.LastIndexOf(' ') + 1));
                    var objectName = argument.LastIndexOf(' ') < 0 ? null : argument.Substring(0, argument.LastIndexOf(' '));
                    if (objectName == null) Imgui.Drag(-1, target);
                    else Imgui.Drop(UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.name == objectName).Take(1).ToArray(), target);
                    Show(output);
                    return true;
                case "import":
                    // import PATH: reports, as Unity does, that the asset at PATH was (re)imported
                    AssetDatabase.ImportAsset(argument);
                    Show(output);
                    return true;
                case "answer":
                    // answer yes|no: what confirmations return; answer VALUE: what file and folder panels return
                    if (argument == "yes" || argument == "no") Windows.DialogAnswer = argument == "yes";
                    else Windows.PanelAnswer = argument ?? "";
                    return true;
                case "size":
                    // size W H: resizes the top window, as dragging its edge does
                    var size = argument.Split(' ').Select(float.Parse).ToArray();
                    Windows.Top.position = new Rect(Windows.Top.position.x, Windows.Top.position.y, size[0], size[1]);
                    Show(output);
                    return true;
                case "add":
                    // add TYPE: Add Component on the inspected GameObject
                    var added = FindType(argument);
                    if (added == null) output.WriteLine("no type: " + argument);
                    else
                    {
                        addedInspectors.Add(Windows.Inspect(((Component) inspector.target).gameObject.AddComponent(added)));
                        Show(output);
                    }
                    return true;
                case "place":
                    // place PATH: the prefab asset at PATH dragged into the scene
                    PrefabUtility.InstantiatePrefab(AssetDatabase.LoadAssetAtPath<GameObject>(argument));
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
                    if (inspector != null && !InspectorCovered) inspector = null;
                    else if (Windows.Top != null) Windows.Top.Close();
                    Show(output);
                    return true;
                case "inspect":
                    var componentType = FindType(argument);
                    if (componentType == null) output.WriteLine("no type: " + argument);
                    else
                    {
                        inspector = Windows.Inspect(componentType);
                        addedInspectors.Clear();
                        windowsBelowInspector = Windows.Open.Count;
                        Show(output);
                    }
                    return true;
                case "elements":
                case "press":
                case "put":
                case "search":
                case "entry":
                case "connect":
                case "delete":
                case "copy":
                case "paste":
                    RunOnElements(parts[0], argument, output);
                    return true;
                default:
                    output.WriteLine("unknown command: " + parts[0]);
                    return true;
            }
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
        }

        /// <summary>acts on the top window's element tree (numbered as `elements` lists it), then lists it again</summary>
        private static void RunOnElements(string command, string argument, TextWriter output)
        {
            var root = Windows.Top?.rootVisualElement;
            if (root == null)
            {
                output.WriteLine("no window");
                return;
            }
            var numbers = argument == null ? new string[0] : argument.Split(' ');
            var view = root.Query<GraphView>().ToList().FirstOrDefault();
            VisualElement Element(int i) => Elements.Find(root, int.Parse(numbers[i]));
            switch (command)
            {
                case "press":
                    Elements.Click(Element(0));
                    break;
                case "put":
                    Elements.Set(Element(0), argument.Split(new[] { ' ' }, 2).ElementAtOrDefault(1) ?? "");
                    break;
                case "search":
                    Elements.RequestNode(view, Windows.Top.position.center);
                    output.Write(Elements.DescribeSearch());
                    return;
                case "entry":
                    Elements.ChooseSearchEntry(int.Parse(argument));
                    break;
                case "connect":
                    if (!Elements.Connect(view, (Port) Element(0), (Port) Element(1))) output.WriteLine("ports do not fit");
                    break;
                case "delete":
                    Elements.Delete(view, numbers.Select((_, i) => (GraphElement) Element(i)).ToArray());
                    break;
                case "copy":
                    Elements.Copy(view, numbers.Select((_, i) => (GraphElement) Element(i)).ToArray());
                    break;
                case "paste":
                    Elements.Paste(view);
                    break;
            }
            Windows.Tick();
            output.Write(Elements.Describe(root));
        }

        /// <summary>a window (a popup) opened over the inspector</summary>
        private bool InspectorCovered
        {
            get { return Windows.Open.Count > windowsBelowInspector; }
        }

        /// <summary>one frame of the inspector or the top window, printed as numbered controls</summary>
        public void Show(TextWriter output)
        {
            Windows.Tick();
            var shown = inspector != null && !InspectorCovered ? inspector : null;
            var window = shown == null ? Windows.Top : null;
            if (shown != null) Imgui.Frame(() => addedInspectors.Prepend(shown).ToList().ForEach(editor => editor.OnInspectorGUI()), new Rect(0, 0, 400, 800));
            else if (window != null) Windows.Draw(window);
            else
            {
                output.WriteLine("no window");
                return;
            }
            // a popup that the frame opened is on top; one that closed itself leaves the window below it on screen
            if (shown != null ? InspectorCovered : Windows.Top != window)
            {
                Show(output);
                return;
            }
            output.WriteLine("== " + (shown != null ? shown.GetType().Name : window.titleContent?.text ?? window.GetType().Name));
            foreach (var control in Imgui.Controls) output.WriteLine(control.Index + " " + control.Kind + (string.IsNullOrEmpty(control.Label) ? "" : " [" + control.Label + "]") + (control.Value == null ? "" : " = " + control.Value) + (control.Disabled ? " (disabled)" : ""));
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
