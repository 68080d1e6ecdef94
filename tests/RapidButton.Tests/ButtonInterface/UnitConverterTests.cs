/*
 * Checks UnitConverter and ChannelLog. CreateConverter must return a function that converts
 * between the three temperature scales, passes values unchanged when the target is not a
 * temperature, and throws when a non-temperature unit is converted to a temperature. The tests
 * also check that each unit has a symbol and that ChannelLog scales and labels its measurements by
 * channel type and units.
 */
using System;
using System.Linq;
using ButtonInterface;
using Xunit;

namespace RapidButton.Tests.Buttons
{
	public class UnitConverterTests
	{
		[Theory]
		[InlineData(ChannelUnits.DegreesCelsius, ChannelUnits.DegreesFahrenheit, 100, 212)]
		[InlineData(ChannelUnits.DegreesCelsius, ChannelUnits.DegreesKelvin, 0, 273.15)]
		[InlineData(ChannelUnits.DegreesFahrenheit, ChannelUnits.DegreesCelsius, 212, 100)]
		[InlineData(ChannelUnits.DegreesFahrenheit, ChannelUnits.DegreesKelvin, 212, 373.15)]
		[InlineData(ChannelUnits.DegreesKelvin, ChannelUnits.DegreesCelsius, 273.15, 0)]
		[InlineData(ChannelUnits.DegreesKelvin, ChannelUnits.DegreesFahrenheit, 373.15, 212)]
		[InlineData(ChannelUnits.Percent, ChannelUnits.Percent, 45, 45)]
		[InlineData(ChannelUnits.DegreesCelsius, ChannelUnits.Percent, 21, 21)]
		[InlineData(ChannelUnits.Percent, ChannelUnits.Fraction, 45, 45)]
		public void CreateConverter_Converts(ChannelUnits From, ChannelUnits To, double dValue, double dExpected)
		{
			// Compared to 9 decimal places because 273.15 and the Fahrenheit factors are not exact
			// in binary.
			Assert.Equal(dExpected, UnitConverter.CreateConverter(From, To)(dValue), 9);
		}

		[Theory]
		[InlineData(ChannelUnits.Percent, ChannelUnits.DegreesCelsius)]
		[InlineData(ChannelUnits.Fraction, ChannelUnits.DegreesFahrenheit)]
		[InlineData(ChannelUnits.Percent, ChannelUnits.DegreesKelvin)]
		public void CreateConverter_FromANonTemperatureToATemperature_Throws(ChannelUnits From, ChannelUnits To)
		{
			// Only this direction throws; Celsius to Percent in the test above returns the value
			// unchanged.
			Assert.Throws<ArgumentOutOfRangeException>(() => UnitConverter.CreateConverter(From, To));
		}

		[Theory]
		[InlineData(ChannelUnits.Percent, "%")]
		[InlineData(ChannelUnits.Fraction, "fraction")]
		[InlineData(ChannelUnits.DegreesCelsius, "°C")]
		[InlineData(ChannelUnits.DegreesFahrenheit, "°F")]
		[InlineData(ChannelUnits.DegreesKelvin, "K")]
		[InlineData((ChannelUnits)99, null)]
		public void GetUnitSymbol_NamesEachUnit(ChannelUnits Units, string strSymbol)
		{
			// (ChannelUnits)99 lies outside the enum, and a null symbol in the data means
			// GetUnitSymbol must throw for it.
			if (strSymbol == null)
				Assert.Throws<ArgumentOutOfRangeException>(() => UnitConverter.GetUnitSymbol(Units));
			else
				Assert.Equal(strSymbol, UnitConverter.GetUnitSymbol(Units));
		}

		[Theory]
		[InlineData(ChannelType.Humidity, ChannelUnits.Fraction, new[] { 0.45, 0.5 })]
		[InlineData(ChannelType.Humidity, ChannelUnits.Percent, new[] { 45.0, 50.0 })]
		[InlineData(ChannelType.Temperature, ChannelUnits.Fraction, new[] { 45.0, 50.0 })]
		public void ChannelLog_ScalesOnlyHumidityToAFraction(ChannelType Type, ChannelUnits HumidityFormat, double[] adExpected)
		{
			// The log is always recorded in Percent; only the requested humidity format varies
			// between rows.
			var Log = new ChannelLog(Type, ChannelUnits.Percent, DateTime.MinValue, TimeSpan.FromMinutes(1), new[] { 45.0, 50.0 });

			// For a humidity channel Fraction divides by 100, so 45 becomes 0.45; a temperature
			// channel keeps its values whatever HumidityFormat says.
			var adScaled = Log.GetScaledMeasurements(new ChannelFormatOptions { HumidityFormat = HumidityFormat }).ToArray();

			Assert.Equal(adExpected, adScaled);
		}

		[Theory]
		[InlineData(ChannelType.Humidity, ChannelUnits.Percent, "Humidity [%]")]
		[InlineData(ChannelType.Humidity, ChannelUnits.Fraction, "Humidity")]
		[InlineData(ChannelType.Temperature, ChannelUnits.DegreesCelsius, "Temperature [°C]")]
		[InlineData(ChannelType.Temperature, ChannelUnits.DegreesFahrenheit, "Temperature [°F]")]
		[InlineData(ChannelType.Temperature, ChannelUnits.DegreesKelvin, "Temperature [K]")]
		[InlineData(ChannelType.Temperature, (ChannelUnits)99, "Temperature")]
		public void ChannelLog_LabelNamesTypeAndUnit(ChannelType Type, ChannelUnits Units, string strLabel)
		{
			// The label is the type name with the unit symbol in brackets, except humidity as a
			// fraction and an unknown unit, which give the bare name; Label does not throw on 99
			// as GetUnitSymbol does.
			Assert.Equal(strLabel, new ChannelLog(Type, Units, DateTime.MinValue, TimeSpan.Zero, new double[0]).Label);
		}
	}
}
