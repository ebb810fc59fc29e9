using System.Runtime.CompilerServices;
using UnityEditor;
using Xunit;

// The editor and the runtime keep global state (the default repo, open windows), as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

internal static class FreshMachine
{
    /// <summary>the tests start as on a new machine: without the editor preferences an earlier run kept</summary>
    [ModuleInitializer]
    internal static void Start()
    {
        EditorPrefs.DeleteAll();
    }
}
