/*
 * Discovers plugin classes in assemblies and keeps one PluginContainer per assembly that yielded
 * plugins. Each discovered item is instantiated at once, and callers can fetch or run plugins by
 * interface. A directory search lists the files and loads each assembly. The assembly may first be
 * checked for PluginContainerAttribute, then its exported classes are scanned for PluginAttribute
 * entries. The two install methods run every matching installer, collect the failures, and rethrow
 * them together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Aggregates Plugins from multiple sources. 
    /// </summary>
    public class PluginCatalog : IPluginCatalog
    {
        /// <summary>
        /// Holds one entry per assembly that produced at least one plugin. FindPlugins finds an
        /// existing entry by comparing Assembly objects.
        /// </summary>
        private List<PluginContainer> m_PluginCollections = new List<PluginContainer>();
        /// <summary>
        /// Passed as the inherit flag when PluginAttribute instances are read from exported
        /// classes.
        /// </summary>
        public bool AllowInheritance { get; set; } = true;
        public PluginCatalog()
        {

        }
        /// <summary>
        /// Gets or sets whether or not to consider an assembly for plugin mining
        /// </summary>
        public bool RequireAssemblyAttribute
        {
            // Defaults to false, so every assembly is scanned unless this is set.
            get;
            set;
        }
        /// <summary>
        /// Returns all plugins uniformly 
        /// </summary>
        public IEnumerable<PluginItem> Plugins
        {
            get
            {
                // Flattened again on each enumeration, so plugins found by later searches show up
                // through the same property.
                return m_PluginCollections.SelectMany(x => { return x.Plugins; });
            }
        }
        public IEnumerable<TInterface> SelectPlugins<TInterface>() where TInterface : class 
        {
            // Items not yet created, or not implementing TInterface, are skipped. Evaluation is
            // deferred until the result is enumerated.
            return Plugins.Where(pi => pi.GetInstance<TInterface>() != null).Select(pi=>pi.GetInstance<TInterface>());
        }
        /// <summary>
        /// Search all files within the directory to find plugin entries 
        /// </summary>
        /// <param name="strBasePath"></param>
        /// <param name="Option"></param>
        public void Search(string strBasePath, SearchOption Option = SearchOption.TopDirectoryOnly, string strExtension = "dll")
        {
            // Example: the default extension "dll" gives the pattern "*.dll".
            // SearchOption.AllDirectories makes Directory.GetFiles include subdirectories.
            string strPattern = string.Format("*.{0}", strExtension);
            
            // A missing directory makes Directory.GetFiles throw before any assembly is loaded.
            Search(Directory.GetFiles(strBasePath, strPattern, Option));
        }
        public void Search(IEnumerable<String> Files)
        {
            foreach (string File in Files)
            {
                // A failure for one file is swallowed so the remaining files are still searched.
                try
                {
                    Search(Assembly.LoadFrom(File));
                }
                catch (Exception ex)
                {
                    // Rethrown only when the inner exception is a FileNotFoundException. An
                    // example is a PluginDiscoveryException wrapping a missing dependency found
                    // while types were listed, and that stops the loop.
                    if (ex.InnerException is FileNotFoundException)
                        throw;
                }
            }
        }
        /// <summary>
        /// Search an assembly for Plugin entries and add to the Collection 
        /// </summary>
        /// <param name="assembly"></param>
        public void Search(Assembly assembly)
        {
            bool bHasAttribute = false;
            bool bAllowAnyway = false;
            bool bRequireAssemblyAttribute = RequireAssemblyAttribute;
            // The attribute is read only when the requirement is on. Only the first instance is
            // checked, and its Enabled must be true.
            if (bRequireAssemblyAttribute || bAllowAnyway)
            {
                object[] assemblyAttributes = assembly.GetCustomAttributes(typeof(PluginContainerAttribute), false);
                bHasAttribute = (assemblyAttributes.Length > 0) && ((PluginContainerAttribute)assemblyAttributes[0]).Enabled;
            }
            // An assembly is scanned when the requirement is off, or when it carries an enabled
            // PluginContainerAttribute. Example: with the requirement on and the attribute
            // constructed with false, bHasAttribute stays false and the assembly is skipped.
            if (bHasAttribute || !bRequireAssemblyAttribute || bAllowAnyway)
                FindPlugins(assembly);
        }
        private bool FindPlugins(Assembly assembly)
        {
            bool bPlugins = false;
            // Reuses the container already stored for this assembly so a repeated search adds only
            // the items it does not hold yet, instead of creating a second entry.
            PluginContainer pluginCollection = m_PluginCollections.FirstOrDefault(x => x.Assembly == assembly);

            // A new container is added to the list below only if a new item is found, so
            // assemblies without plugins leave no entry.
            if (pluginCollection == null)
                pluginCollection = new PluginContainer(assembly);
            try
            {
                // Only public types are listed. Any failure during the scan, including reading
                // attributes, is wrapped in PluginDiscoveryException naming the assembly.
                foreach (var exportedType in assembly.GetExportedTypes())
                {
                    if (exportedType.IsClass)
                    {
                        // One class may carry several plugin attributes. Each becomes its own
                        // PluginItem and later gets its own instance.
                        foreach (PluginAttribute attrib in exportedType.GetCustomAttributes(typeof(PluginAttribute), AllowInheritance).Cast<PluginAttribute>())
                        {
                            // The same type, attribute class and Id are skipped, so searching an
                            // assembly twice adds nothing new.
                            if (pluginCollection.Plugins.Any(x => x.Implementation == exportedType && x.Attribute.GetType() == attrib.GetType() && x.Attribute.Id == attrib.Id))
                                continue;
                            pluginCollection.Add(new PluginItem(exportedType, attrib));
                            bPlugins = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new PluginDiscoveryException(assembly.FullName, ex);
            }
            if (bPlugins)
            {
                // A reused container is already in the list.
                if (!m_PluginCollections.Contains(pluginCollection))
                    m_PluginCollections.Add(pluginCollection);
                // Creates every item still lacking an instance, including items kept from earlier
                // searches of this assembly. A constructor failure propagates to the caller, and
                // the container stays registered.
                foreach (var Plugin in pluginCollection.Plugins)
                {
                    if (Plugin.Instance == null)
                    {
                        Plugin.Create();
                    }
                }
            }
            return bPlugins;
        }
        private List<string> GetAllFiles(string strBasePath, string strSearchPattern, SearchOption Option)
        {
            List<String> lstPaths = new List<String>();
            DirectoryInfo di = new DirectoryInfo(strBasePath);
            GetAllFiles(di, strSearchPattern, Option, lstPaths);

            return lstPaths;
        }
        private void GetAllFiles(DirectoryInfo di, string strSearchPattern, SearchOption Option, List<string> AllPaths)
        {
            bool bGotFiles = false;
            try
            {
                AllPaths.AddRange(di.GetFiles(strSearchPattern).Select(x => { return x.FullName; }));
                bGotFiles = true;
            }
            catch (UnauthorizedAccessException)
            {
                //We don't have access to this hierarchy

            }
            if (bGotFiles)
            {
                try
                {
                    foreach (DirectoryInfo dir in di.GetDirectories())
                    {
                        GetAllFiles(dir, strSearchPattern, Option, AllPaths);
                    }
                }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>
        /// Runs every IAppServiceInstaller plugin against the container. One failure does not stop
        /// the rest, and all failures are thrown afterwards as a single AggregateException.
        /// </summary>
        public void InstallApplicationServices(IAppServiceContainer sc)
        {
            List<Exception> Errors = new List<Exception>();
            foreach (IAppServiceInstaller appServiceInstaller in SelectPlugins<IAppServiceInstaller>())
            {
                try
                {
                    appServiceInstaller.InstallApplicationService(sc);
                }
                catch (Exception ex)
                {
                    Errors.Add(ex);
                }
            }
            if (Errors.Count > 0)
                throw new AggregateException("Errors loading components", Errors);
        }

        /// <summary>
        /// Same collect-then-throw pattern for IComponentInstaller plugins, passing the container
        /// and the extra service provider to each.
        /// </summary>
        public void InstallComponents(IContainer Container, IServiceProvider OtherServices)
        {
            List<Exception> Errors = new List<Exception>();
            foreach (IComponentInstaller compInstaller in SelectPlugins<IComponentInstaller>())
            {
                try
                {
                    compInstaller.InstallComponent(Container, OtherServices);
                }
                catch (Exception ex)
                {
                    Errors.Add(ex);
                }
            }
            if (Errors.Count > 0)
                throw new AggregateException("Errors loading components", Errors);
        }

        /// <summary>
        /// Matches instances with IsAssignableFrom on their runtime type. Unlike the install
        /// methods, an exception from the action stops the loop and propagates.
        /// </summary>
        public void Execute<IPluginInterface>(Action<IPluginInterface> action) where IPluginInterface : class
        {
            Type InterfaceType = typeof(IPluginInterface);
            foreach (IPluginInterface entry in Plugins.Where(x => x.Instance != null && InterfaceType.IsAssignableFrom(x.Instance.GetType())).Select(x => x.Instance).Cast<IPluginInterface>())
            {
                action.Invoke(entry);
            }
        }
        /// <summary>
        /// Sets Enabled on every item whose attribute Id matches exactly, case included. It changes
        /// the attribute object held by the item and leaves instances untouched.
        /// </summary>
        public void EnablePlugins(string strId, bool bEnable = true)
        {
            foreach (var Plugin in Plugins)
            {
                if (string.Equals(Plugin.Attribute.Id, strId, StringComparison.Ordinal))
                {
                    Plugin.Attribute.Enabled = bEnable;
                }
            }
        }
    }
}
