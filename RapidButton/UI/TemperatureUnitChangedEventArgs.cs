/*
 * Event data that carries one ChannelUnits value, set at construction and exposed read-only as
 * NewTemperatureUnit.
 */
using ButtonInterface;
using System;


namespace RapidButton.UI {
    public class TemperatureUnitChangedEventArgs : EventArgs {
        public ChannelUnits NewTemperatureUnit { get; }

        public TemperatureUnitChangedEventArgs(ChannelUnits NewUnit) {
            NewTemperatureUnit = NewUnit;
        }
    }
}
