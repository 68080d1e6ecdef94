using ButtonInterface;

namespace RapidButton.UI {
    /// <summary>
    /// Supplies the mission to program into a button and hears how the programming ended.
    /// </summary>
    public interface IMissionConfiguration {
        /// <summary>
        /// False when the current settings cannot make a mission for the device.
        /// </summary>
        bool CanCreateMissionConfiguration(long lConnectedDevice);

        MissionConfiguration CreateMissionConfiguration(long lConnectedDevice);

        /// <summary>
        /// Called with the record of each finished programming run, successful or not.
        /// </summary>
        void ProgrammingComplete(MissioningRecord mr);
    }
}
