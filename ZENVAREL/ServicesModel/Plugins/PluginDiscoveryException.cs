using System;


namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Represents exceptions raised during plugin discovery
    /// </summary>
    public class PluginDiscoveryException : Exception
    {
        /// <summary>
        /// The message carries the assembly name and the inner message; the original exception is
        /// kept as InnerException.
        /// </summary>
        public PluginDiscoveryException(string strAssemblyName, Exception ex)
            : base("Error discovering plugins for " + strAssemblyName + ": " + ex.Message, ex)
        {

        }
    }
}
