/*
 * Contract for getting the plugin instances that implement a requested interface type.
 */
using System.Collections.Generic;


namespace ZENVAREL.ServicesModel.Plugins
{
    public interface IPluginCatalog
    {
        IEnumerable<TInterface> SelectPlugins<TInterface>() where TInterface : class;
    }
}
