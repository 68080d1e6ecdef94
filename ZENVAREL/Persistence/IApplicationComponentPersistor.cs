using ZENVAREL.Persistence;


namespace ZENVAREL.Persistence
{
    /// <summary>
    /// The package that wraps the model information for a project represented by the solution manager
    /// </summary>
    public interface IApplicationComponentPersistor
    {
        /// <summary>
        /// Lifecycle callbacks raised by the project manager for closing, creating and loading
        /// projects.
        /// </summary>
        void DoClose();
        void DoNew();
        /// <summary>
        /// Start and complete bracket a single project load.
        /// </summary>
        void DoLoadStarted();
        void DoLoadComplete();
    }
}
