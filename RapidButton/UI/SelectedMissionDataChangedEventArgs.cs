/*
 * Adds the selected date range to the mission event data. MinValue to MaxValue means no limit
 * applies.
 */
using ButtonInterface;
using System;

namespace RapidButton.UI {
    public class SelectedMissionDataChangedEventArgs : SelectedMissionChangedEventArgs {
        public DateTime StartOfRange { get; }
        public DateTime EndOfRange { get; }

        public SelectedMissionDataChangedEventArgs(MissionData md, DateTime dtStart, DateTime dtEnd)
            : base(md) {
            StartOfRange = dtStart;
            EndOfRange = dtEnd;
        }
    }
}
