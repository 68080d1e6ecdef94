using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Placed on an assembly to opt in or out of discovery when the catalog requires the assembly
    /// attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public class PluginContainerAttribute : Attribute
    {
        /// <summary>
        /// If false this indicates that the assembly should not be considered for Plugin Mining
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Omitting the argument marks the assembly as enabled.
        /// </summary>
        public PluginContainerAttribute(bool Enabled = true)
        {
            this.Enabled = Enabled;
        }
    }
}
