namespace ZENVAREL.Persistence
{
    /// <summary>
    /// Responsible for serialising and deserialising componnent data
    /// </summary>
    public interface IApplicationProjectComponentsManager
    {
        /// <summary>
        /// Registered persistors receive the project lifecycle callbacks until they are removed.
        /// </summary>
        void Register(IApplicationComponentPersistor acp);
        void Remove(IApplicationComponentPersistor acp);
    }
}
