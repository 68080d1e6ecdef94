using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Expresses the existence of a plugin within a class. 
    /// Several may be applied to a class and are inherited by derived classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=true, Inherited=true)]
    public class PluginAttribute : Attribute
    {
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// True unless set otherwise where the attribute is applied.
        /// </summary>
        public bool Enabled
        {
            get;
            set;
        } = true;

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

        public PluginAttribute(string Id = null)
        {
            this.Id = Id;
        }

        /// <summary>
        /// Three named stage values, kept as strings.
        /// </summary>
        public const string AtStartup = "AtStartup";
        public const string AfterApplicationServices = "AfterApplicationServices";
        public const string AfterUIInitialized = "AfterUIInitialized";
    }
}
