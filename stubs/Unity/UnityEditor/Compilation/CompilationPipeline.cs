// Stand-in for Unity's API: UnityEditor.Compilation.CompilationPipeline; the project's script assemblies are the loaded ones built on the stand-in, less editor and test assemblies.
using System;
using System.Linq;

namespace UnityEditor.Compilation
{
    public static class CompilationPipeline
    {
        public static Assembly[] GetAssemblies(AssembliesType assembliesType)
        {
            var unity = typeof(UnityEngine.Object).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetReferencedAssemblies().Any(reference => reference.Name == unity))
                .Select(assembly => assembly.GetName().Name)
                .Where(name => name.IndexOf("Editor", StringComparison.Ordinal) < 0 && name.IndexOf("Test", StringComparison.Ordinal) < 0)
                .Select(name => new Assembly(name)).ToArray();
        }
    }

    public class Assembly
    {
        public Assembly(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public enum AssembliesType
    {
        Editor,
        Player,
        PlayerWithoutTestAssemblies
    }
}
