using System;
using System.ComponentModel;
using System.Windows.Forms;
using ButtonInterface;

namespace RapidButton.UI {
    /// <summary>
    /// Tool-strip drop-down that picks the temperature unit: °C, °F or K. The chosen unit is
    /// ticked in the menu.
    /// </summary>
    public class TemperatureUnitSelector : ToolStripDropDownButton {
        /// <summary>
        /// Raised each time TemperatureUnits is set, by code or by the user picking a unit, even to
        /// the unit already chosen, so listeners also hear the unit that is restored at start.
        /// </summary>
        public event EventHandler<TemperatureUnitChangedEventArgs> TemperatureUnitChanged;

        private readonly ToolStripMenuItem m_tsmCelsius;
        private readonly ToolStripMenuItem m_tsmFahrenheit;
        private readonly ToolStripMenuItem m_tsmKelvin;
        private ChannelUnits m_TemperatureUnits = ChannelUnits.DegreesCelsius;

        public TemperatureUnitSelector() {
            m_tsmCelsius = AddUnit(ChannelUnits.DegreesCelsius);
            m_tsmFahrenheit = AddUnit(ChannelUnits.DegreesFahrenheit);
            m_tsmKelvin = AddUnit(ChannelUnits.DegreesKelvin);
            UpdateChecks();
        }

        [DefaultValue(ChannelUnits.DegreesCelsius)]
        public ChannelUnits TemperatureUnits {
            get { return m_TemperatureUnits; }
            set {
                m_TemperatureUnits = value;
                UpdateChecks();
                TemperatureUnitChanged?.Invoke(this, new TemperatureUnitChangedEventArgs(value));
            }
        }

        private ToolStripMenuItem AddUnit(ChannelUnits Unit) {
            ToolStripMenuItem tsmi = new ToolStripMenuItem(UnitConverter.GetUnitSymbol(Unit));
            tsmi.Click += (sender, e) => TemperatureUnits = Unit;
            DropDownItems.Add(tsmi);
            return tsmi;
        }

        private void UpdateChecks() {
            m_tsmCelsius.Checked = m_TemperatureUnits == ChannelUnits.DegreesCelsius;
            m_tsmFahrenheit.Checked = m_TemperatureUnits == ChannelUnits.DegreesFahrenheit;
            m_tsmKelvin.Checked = m_TemperatureUnits == ChannelUnits.DegreesKelvin;
        }
    }
}
