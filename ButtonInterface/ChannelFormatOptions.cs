/*
 * Unit choices read by ChannelLog.GetScaledMeasurements; temperature defaults to Celsius, humidity
 * to the enum's zero value.
 */
namespace ButtonInterface
{
	public class ChannelFormatOptions
	{
		public ChannelUnits TemperatureFormat { get; set; } = ChannelUnits.DegreesCelsius;
		public ChannelUnits HumidityFormat { get; set; }
		public ChannelFormatOptions() { }
	}
}
