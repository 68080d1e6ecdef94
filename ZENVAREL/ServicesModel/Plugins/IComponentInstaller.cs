using System;

namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Installs plug in controls
    /// </summary>
    public interface IComponentInstaller 
    {
        /// <summary>
        /// Installs the control in the specified instance of a component (a Form or UserControl)
        /// </summary>
        /// <param name="Container">The Container of Components being the Control's SiteContainer typically</param>
        /// <param name="Services">The services that can be provided to the instance of the Control</param>
        void InstallComponent(System.ComponentModel.IContainer Container, IServiceProvider Services);
        /// <summary>
        /// Counterpart to InstallComponent; the catalog itself never calls it.
        /// </summary>
        void RemoveComponent(System.ComponentModel.IContainer Container, IServiceProvider Services);
    }
}
