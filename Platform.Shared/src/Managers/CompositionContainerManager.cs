using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using DradaLix.Platform.Shared;
using Newtonsoft.Json;

namespace Platform.Shared.Managers
{
    /// <summary>
    /// The program's one MEF container, over its own assemblies: the DradaLix.* and Platform.*
    /// assemblies already loaded and those in the program's folder. PlatformApplication builds it
    /// at start; the sessions, the shell and the views take their parts from it.
    /// </summary>
    public static class CompositionContainerManager
    {
        #region Const

        private static readonly string[] ProgramAssemblyPrefixes = { "DradaLix.", "Platform." };

        /// <summary>
        /// The QuoteMedia feed's parts: its sign-in, equity market and history request services and
        /// engines, which wrap the plain ones.
        /// </summary>
        private const string FeedAssemblyName = "DradaLix.Platform.Equity.QuoteMedia";

        /// <summary>
        /// Beside the program (its working folder); names the feed's address as DxFeedB2CAuthUrl.
        /// </summary>
        private const string ServersFileName = "servers.json";

        #endregion

        #region Properties

        public static CompositionContainer Instance { get; private set; }

        /// <summary>
        /// True when the feed's parts are in the container: servers.json names the feed and its
        /// assembly is beside the program.
        /// </summary>
        public static bool IsFeedConfigured { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the container. Parts are taken from it on the UI thread and on the start-up
        /// tasks, so it is made thread-safe.
        /// </summary>
        public static void Initialize()
        {
            var assemblies = GetProgramAssemblies().ToList();
            var feedAssembly = assemblies.FirstOrDefault(assembly => assembly.GetName().Name == FeedAssemblyName);
            var catalog = new AggregateCatalog(assemblies.Where(assembly => assembly != feedAssembly).Select(assembly => new TypeCatalog(GetLoadableTypes(assembly))));

            IsFeedConfigured = feedAssembly != null && !string.IsNullOrEmpty(ReadServersConfig()?.DxFeedB2CAuthUrl);
            if (!IsFeedConfigured)
            {
                Instance = new CompositionContainer(catalog, CompositionOptions.IsThreadSafe);
                return;
            }

            // A single import is answered by the first provider that has exactly one export for it,
            // so the feed's parts stand in for the plain ones under the same contracts, and still
            // import the plain ones they wrap by their own types.
            var feedParts = new CatalogExportProvider(new TypeCatalog(GetLoadableTypes(feedAssembly)), true);
            var parts = new CatalogExportProvider(catalog, true);
            Instance = new CompositionContainer(CompositionOptions.IsThreadSafe, feedParts, parts);
            feedParts.SourceProvider = Instance;
            parts.SourceProvider = Instance;
        }

        private static ServersConfig ReadServersConfig()
        {
            return File.Exists(ServersFileName) ? JsonConvert.DeserializeObject<ServersConfig>(File.ReadAllText(ServersFileName)) : null;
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
