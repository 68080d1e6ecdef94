/*
 * Event data carrying the newly current mission, which may be null.
 */
using ButtonInterface;
using System;

namespace RapidButton.UI {
    public class SelectedMissionChangedEventArgs : EventArgs {
        public MissionData Info { get; }

        public SelectedMissionChangedEventArgs(MissionData md) {
            Info = md;
        }
    }
}
