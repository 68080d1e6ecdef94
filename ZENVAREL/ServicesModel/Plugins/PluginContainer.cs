/*
 * Groups the plugin items found in one assembly. Only code in this assembly can create a container
 * or add items to it. The assembly is required and fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace ZENVAREL.ServicesModel.Plugins
{
    public class PluginContainer
    {
        private readonly Assembly m_Assembly;
        private readonly List<PluginItem> m_Plugins = new List<PluginItem>();

        internal PluginContainer(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            m_Assembly = assembly;
        }

        public Assembly Assembly { get { return m_Assembly; } }
        /// <summary>
        /// The backing list is exposed as IEnumerable, so outside callers enumerate it but have no
        /// Add.
        /// </summary>
        public IEnumerable<PluginItem> Plugins { get { return m_Plugins; } }

        internal void Add(  PluginItem New)
        {
            m_Plugins.Add(New);
        }
        internal Boolean IsEmpty
        {
            get
            {
                return m_Plugins.Count == 0;
            }
        }
        /// <summary>
        /// Example: a container with two items yields "2 plugins from" followed by the assembly's
        /// display name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} plugins from {1}", m_Plugins.Count, m_Assembly.ToString());
        }
    }
}
