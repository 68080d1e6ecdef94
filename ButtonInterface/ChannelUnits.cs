/*
 * The units a channel value can be in; UnitConverter converts only among the three temperature
 * units.
 */
namespace ButtonInterface
{
	public enum ChannelUnits { Percent, Fraction, DegreesCelsius, DegreesFahrenheit, DegreesKelvin }
}
