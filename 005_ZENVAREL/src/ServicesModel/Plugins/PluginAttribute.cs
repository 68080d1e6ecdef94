using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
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
