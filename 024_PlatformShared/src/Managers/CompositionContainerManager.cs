namespace Platform.Shared.Managers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The program's one MEF container, over its own assemblies: the DradaLix.* and Platform.*
    /// assemblies already loaded and those in the program's folder. PlatformApplication builds it
    /// at start; the sessions, the shell and the views take their parts from it.
    /// </summary>
    public static class CompositionContainerManager
    {
        #region Const

        private static readonly string[] ProgramAssemblyPrefixes = { "DradaLix.", "Platform." };

        #endregion

        #region Properties

        public static CompositionContainer Instance { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the container. Parts are taken from it on the UI thread and on the start-up
        /// tasks, so it is made thread-safe.
        /// </summary>
        public static void Initialize()
        {
            var catalog = new AggregateCatalog(GetProgramAssemblies().Select(assembly => new TypeCatalog(GetLoadableTypes(assembly))));

            Instance = new CompositionContainer(catalog, CompositionOptions.IsThreadSafe);
        }

        private static IEnumerable<Assembly> GetProgramAssemblies()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                                      .Where(assembly => !assembly.IsDynamic && IsProgramAssembly(assembly.GetName().Name))
                                      .ToList();

            var files = ProgramAssemblyPrefixes.SelectMany(prefix => Directory.EnumerateFiles(AppContext.BaseDirectory, prefix + "*.dll"));
            foreach (var name in files.Select(AssemblyName.GetAssemblyName))
            {
                if (assemblies.All(assembly => assembly.GetName().Name != name.Name))
                {
                    assemblies.Add(Assembly.Load(name));
                }
            }

            return assemblies;
        }

        /// <summary>
        /// The assembly's types that load here: where a dependency of some types is missing (the
        /// WPF runtime on a machine without it), the others still take part.
        /// </summary>
        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                return exception.Types.Where(type => type != null);
            }
        }

        private static bool IsProgramAssembly(string name)
        {
            return ProgramAssemblyPrefixes.Any(prefix => name.StartsWith(prefix, StringComparison.Ordinal));
        }

        #endregion
    }
}
