/*
 * Maps channel units to display symbols and builds functions that convert values between units.
 * CreateConverter returns the identity when the units match, hands temperature targets to one
 * builder per target unit, and returns the identity for any other target.
 */
using System;
using System.Linq;


namespace ButtonInterface
{
	public static class UnitConverter
	{
		/// <summary>
		/// Values outside the enum throw ArgumentOutOfRangeException.
		/// </summary>
		public static string GetUnitSymbol(ChannelUnits u)
		{
			switch (u)
			{
				case ChannelUnits.Percent:
					return "%";
				case ChannelUnits.Fraction:
					return "fraction";
				case ChannelUnits.DegreesCelsius:
					return "°C";
				case ChannelUnits.DegreesFahrenheit:
					return "°F";
				case ChannelUnits.DegreesKelvin:
					return "K";
				default:
					throw new ArgumentOutOfRangeException("u", string.Format("Unknown unit {0}", u));
			}
		}

		/// <summary>
		/// Example: Celsius to Fahrenheit gives a function that maps 100 to 212. A temperature
		/// target with a Percent or Fraction source throws when the converter is built, not when it
		/// is called.
		/// </summary>
		public static Func<double, double> CreateConverter(ChannelUnits CurrentUnits, ChannelUnits TargetUnits)
		{
			if (CurrentUnits == TargetUnits)
			{
				return (x) => x;
			}

			switch (TargetUnits)
			{
				case ChannelUnits.DegreesCelsius:
					return CreateConverterToDegreesCelsius(CurrentUnits);

				case ChannelUnits.DegreesFahrenheit:
					return CreateConverterToDegreesFahrenheit(CurrentUnits);

				case ChannelUnits.DegreesKelvin:
					return CreateConverterToDegreesKelvin(CurrentUnits);

				case ChannelUnits.Percent:
				default:
					return (x) => x;
			}

		}

		/// <summary>
		/// Fahrenheit goes through Celsius: 212 °F gives (212 - 32) * 5 / 9 = 100, plus 273.15
		/// gives 373.15 K.
		/// </summary>
		private static Func<double, double> CreateConverterToDegreesKelvin(ChannelUnits CurrentUnits)
		{
			switch(CurrentUnits)
			{
				case ChannelUnits.DegreesCelsius:
					return (Tcelsius) => Tcelsius + 273.15;

				case ChannelUnits.DegreesFahrenheit:
					return (Tfahrenheit) => (Tfahrenheit - 32) * 5 / 9 + 273.15;

				case ChannelUnits.DegreesKelvin:
					return (Tkelvin) => Tkelvin;

				default:
					throw new ArgumentOutOfRangeException("CurrentUnits", string.Format("Can't convert from {0} to °C", CurrentUnits));
			}
		}

		/// <summary>
		/// Example: 300 K gives (300 - 273.15) * 9 / 5 + 32 = 80.33 °F.
		/// </summary>
		private static Func<double, double> CreateConverterToDegreesFahrenheit(ChannelUnits CurrentUnits)
		{
			switch (CurrentUnits)
			{
				case ChannelUnits.DegreesCelsius:
					return (Tcelsius) => Tcelsius * 9 / 5 + 32;

				case ChannelUnits.DegreesFahrenheit:
					return (Tfahrenheit) => Tfahrenheit;

				case ChannelUnits.DegreesKelvin:
					return (Tkelvin) => (Tkelvin - 273.15) * 9 / 5 + 32;

				default:
					throw new ArgumentOutOfRangeException("CurrentUnits", string.Format("Can't convert from {0} to °C", CurrentUnits));
			}
		}
		/// <summary>
		/// Example: 98.6 °F gives (98.6 - 32) * 5 / 9 = 37 °C, and 0 K gives -273.15 °C.
		/// </summary>
		private static Func<double, double> CreateConverterToDegreesCelsius(ChannelUnits CurrentUnits)
		{
			switch (CurrentUnits)
			{
				case ChannelUnits.DegreesCelsius:
				return (Tcelsius) => Tcelsius;

				case ChannelUnits.DegreesFahrenheit:
				return (Tfahrenheit) => (Tfahrenheit - 32) * 5 / 9;

				case ChannelUnits.DegreesKelvin:
				return (Tkelvin) => Tkelvin - 273.15;

				default:
				throw new ArgumentOutOfRangeException("CurrentUnits", string.Format("Can't convert from {0} to °C", CurrentUnits));
			}
		}
	}
}
