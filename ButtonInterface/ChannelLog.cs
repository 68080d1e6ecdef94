/*
 * Holds one channel's readings, taken at a fixed period from a known first time, and moves them to
 * and from XML. Device classes build a log from downloaded samples through the array constructor.
 * The XmlNode constructor reads back the child elements Save writes, so a saved log reloads with
 * the same times, units and values. Callers get each sample's time from GetTime and display text
 * and values from Label and GetScaledMeasurements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace ButtonInterface
{
	public class ChannelLog
	{

		/// <summary>
		/// Readings in sample order; the reading at index i was taken at GetTime(i).
		/// </summary>
		private readonly double[] m_adMeasurements;
		private readonly DateTime m_dtFirstMeasurement;
		private readonly TimeSpan m_tsSamplePeriod;

		public ChannelLog(ChannelType ct, ChannelUnits cu, DateTime dtFirstMeasurement, TimeSpan tsSamplePeriod, 
			double[] adMeasurements)
		{
			DataType = ct;
			Units = cu;
			m_adMeasurements = adMeasurements;
			m_dtFirstMeasurement = dtFirstMeasurement;
			m_tsSamplePeriod = tsSamplePeriod;
		}

		public ChannelLog(XmlNode xnLog)
		{
			// Each required child is found by element name, so the order Save writes them in
			// doesn't matter here; an absent or empty element throws MissionDataLoadException.
			string strFirstMeasurement = xnLog["first"]?.InnerText;
			if (string.IsNullOrEmpty(strFirstMeasurement))
				throw new MissionDataLoadException("Missing first");
			// RoundtripKind keeps the Kind that Save wrote, so a UTC first time reloads as UTC.
			m_dtFirstMeasurement = XmlConvert.ToDateTime(strFirstMeasurement, XmlDateTimeSerializationMode.RoundtripKind);

			string strSamplingPeriod = xnLog["period"]?.InnerText;
			if (string.IsNullOrEmpty(strSamplingPeriod))
				throw new MissionDataLoadException("Missing period");
			m_tsSamplePeriod = XmlConvert.ToTimeSpan(strSamplingPeriod);

			string strUnits = xnLog["units"]?.InnerText;
			if (string.IsNullOrEmpty(strUnits))
				throw new MissionDataLoadException("Missing units");
			// Parsing ignores case and accepts the names Save writes with ToString.
			Units = (ChannelUnits)Enum.Parse(typeof(ChannelUnits), strUnits, true);

			string strDataType = xnLog["data-type"]?.InnerText;
			if (string.IsNullOrEmpty(strDataType))
				throw new MissionDataLoadException("Missing data type");
			DataType = (ChannelType)Enum.Parse(typeof(ChannelType), strDataType, true);

			// An absent measurements element yields no nodes, and so an empty array rather than an
			// error.
			XmlNodeList xnMeasurements =
				xnLog.SelectNodes("measurements/m");
			List<double> TempMeasurements = new List<double>();
			foreach (XmlNode xn in xnMeasurements)
			{
				TempMeasurements.Add(XmlConvert.ToDouble(xn.InnerText));
			}
			m_adMeasurements = TempMeasurements.ToArray();
		}

		/// <summary>
		/// Writes the children in the order first, period, data-type, units, measurements; the
		/// caller writes the enclosing element.
		/// </summary>
		internal void Save(XmlWriter xwOut)
		{
			xwOut.WriteElementString("first", 
				XmlConvert.ToString(m_dtFirstMeasurement, XmlDateTimeSerializationMode.RoundtripKind));
			xwOut.WriteElementString("period", 
				XmlConvert.ToString(m_tsSamplePeriod));
			xwOut.WriteElementString("data-type", DataType.ToString());
			xwOut.WriteElementString("units", Units.ToString());
			xwOut.WriteStartElement("measurements");
			foreach (double dReading in m_adMeasurements)
				xwOut.WriteElementString("m", XmlConvert.ToString(dReading));
			xwOut.WriteEndElement();
		}

		public ChannelType DataType { get; }

		public ChannelUnits Units { get; }


		/// <summary>
		/// Builds a label from the data type plus a unit suffix: Temperature in DegreesCelsius
		/// gives "Temperature [°C]", and Fraction adds no suffix.
		/// </summary>
		public string Label
		{
			get
			{
				switch (Units)
				{
					case ChannelUnits.Percent:
						return string.Format("{0} [%]", DataType);
					case ChannelUnits.Fraction:
						return DataType.ToString();
					case ChannelUnits.DegreesCelsius:
						return $"{DataType} [°C]";
					case ChannelUnits.DegreesFahrenheit:
						return string.Format("{0} [°F]", DataType);
					case ChannelUnits.DegreesKelvin:
						return string.Format("{0} [K]", DataType);
				}
				// Best guess
				return $"{DataType}";
			}
		}

		/// <summary>
		/// Adds iMeasurement whole periods to the first time; with a 10-minute period, index 3 is
		/// the first time plus 30 minutes.
		/// </summary>
		public DateTime GetTime(int iMeasurement)
		{
			return m_dtFirstMeasurement + new TimeSpan(iMeasurement * m_tsSamplePeriod.Ticks);
		}
		

		/// <summary>
		/// Returns the stored array itself, so changes to it alter this log.
		/// </summary>
		public double[] Measurements { get { return m_adMeasurements; } }

		/// <summary>
		/// Scale the data based on format options. iButton only returns fractional humdiity and celsius.
		/// </summary>
		/// <param name="Format"></param>
		/// <returns></returns>
		public IEnumerable<double> GetScaledMeasurements(ChannelFormatOptions Format)
		{
			// Only Humidity and Temperature channels yield values; any other data type yields an
			// empty sequence. Humidity is divided by 100 only when the Fraction format is chosen,
			// so 45.0 becomes 0.45. Temperature passes through unchanged whatever
			// TemperatureFormat holds.
			foreach (double d in m_adMeasurements)
			{
				switch (DataType)
				{
					case ChannelType.Humidity:
						yield return Format.HumidityFormat == ChannelUnits.Fraction ? d / 100.0 : d;
						break;
					case ChannelType.Temperature:
						// We get back Celsius
						yield return d;
						break;
				}
			}
		}

	}
}
