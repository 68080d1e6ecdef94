using System;
using System.ComponentModel.Design;


namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Expresses the existence of a plugin within a class. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public abstract class PluginAttribute : Attribute
    {

        /// <summary>
        /// Gets or sets a unique identifier that typically identifies an external service or company offering the plugin 
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the plugin
        /// </summary>
        public string Name { get;  set; }
        /// <summary>
        /// Gets or sets the category - helps organise plugin selection.
        /// </summary>
        public string Category { get;  set; }
        /// <summary>
        /// Gets or sets the Price of the plugin
        /// </summary>
        public string Price { get;  set; }
        /// <summary>
        /// Gets or sets the number presented to the user to describe the plugin's version capability. 
        /// </summary>
        public String Version { get;  set; }

        /// <summary>
        /// Description shown with the plugin; no rule is enforced on it.
        /// </summary>
        public string Description { get;  set; }
        /// <summary>
        /// Gets or sets a priority, very basic, value assigned to the attribute - used during ordering if required 
        /// </summary>
        public int Priority { get; set; }
        /// <summary>
        /// Gets or sets whether or not the plugin is enabled or not.
        /// </summary>
        public Boolean Enabled { get; set; }
    }
}
