namespace ZENVAREL.ServicesModel.Plugins
{
    /// <summary>
    /// Installs objects that should be registered with as a service in the applications IoC container
    /// </summary>
    public interface IAppServiceInstaller
    {
        /// <summary>
        /// Called once per installer by PluginCatalog.InstallApplicationServices; failures are
        /// gathered and raised together.
        /// </summary>
        void InstallApplicationService(IAppServiceContainer Container);
    }
}
