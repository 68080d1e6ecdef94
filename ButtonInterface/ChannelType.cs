/*
 * Names the two quantities a channel can measure: humidity and temperature.
 */
namespace ButtonInterface
{
	public enum ChannelType { Humidity, Temperature }
}
