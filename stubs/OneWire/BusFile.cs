// Stand-in for the 1-Wire API: reads the XML bus file that plays the part of the 1-Wire network.
//
// <bus>
//   <button address="16 hex digits, the last two are the family code">
//     <mission start="xs:dateTime" sample-period="xs:duration">
//       <temperature>°C readings separated by white space</temperature>
//       <humidity>%RH readings (family 41 only, second channel)</humidity>
//     </mission>
//     <memory>text of the user memory bank, for example n8i:t=A42x;</memory>
//   </button>
// </bus>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using OneWire.Exceptions;

namespace OneWire.Adapter
{
    /// <summary>
    /// One &lt;button&gt; element of the bus file.
    /// </summary>
    internal class BusButton
    {
        public long Address;
        public DateTime? MissionStartUtc;
        public TimeSpan SamplePeriod;
        public double[] Temperatures = new double[0];
        public double[] Humidities = new double[0];
        public string Memory = string.Empty;

        public int Family { get { return (int)(Address & 0xFF); } }
    }

    internal static class BusFile
    {
        /// <summary>
        /// A file that is missing, locked or only half written gives OneWireIOException, like a
        /// search that fails on a noisy bus.
        /// </summary>
        public static List<BusButton> Read(string strPath)
        {
            try
            {
                XmlDocument xdBus = new XmlDocument();
                xdBus.LoadXml(File.ReadAllText(strPath));
                List<BusButton> Buttons = new List<BusButton>();
                foreach (XmlElement xeButton in xdBus.SelectNodes("/bus/button"))
                    Buttons.Add(ReadButton(xeButton));
                return Buttons;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException
                || ex is XmlException || ex is FormatException || ex is OverflowException)
            {
                throw new OneWireIOException("Can't read the 1-Wire bus " + strPath + ": " + ex.Message, ex);
            }
        }

        static BusButton ReadButton(XmlElement xeButton)
        {
            BusButton Button = new BusButton();
            Button.Address = unchecked((long)ulong.Parse(xeButton.GetAttribute("address"), NumberStyles.HexNumber, CultureInfo.InvariantCulture));

            XmlElement xeMission = xeButton["mission"];
            if (xeMission != null)
            {
                Button.MissionStartUtc = XmlConvert.ToDateTime(xeMission.GetAttribute("start"), XmlDateTimeSerializationMode.Utc);
                Button.SamplePeriod = XmlConvert.ToTimeSpan(xeMission.GetAttribute("sample-period"));
                Button.Temperatures = ReadList(xeMission["temperature"]);
                Button.Humidities = ReadList(xeMission["humidity"]);
            }
            if (xeButton["memory"] != null)
                Button.Memory = xeButton["memory"].InnerText;
            return Button;
        }

        static double[] ReadList(XmlElement xeList)
        {
            if (xeList == null)
                return new double[0];
            return xeList.InnerText.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(XmlConvert.ToDouble).ToArray();
        }
    }
}
