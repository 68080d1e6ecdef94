/*
 * Holds one downloaded mission under a Guid id: the device address, start time, sample counter,
 * mission descriptor, channel logs and collection time. It is built either from live values or
 * from an XML node written earlier by Save, which emits the same child element names that the XML
 * constructor reads, so a record round-trips. Every field is set once in a constructor and is only
 * read afterwards through the properties.
 */
using System;
using System.Xml;

namespace ButtonInterface
{
  public class MissionData
  {
    /// <summary>
    /// A fresh Guid for records built from live values; the XML constructor overwrites it with the
    /// stored id.
    /// </summary>
    private readonly Guid m_Id = Guid.NewGuid();
    readonly long m_lAddress;
    readonly MissionDescriptor m_MissionParameters;
    readonly DateTime m_dtStart;
    readonly MissionLogs m_Logs;
    readonly int m_nDeviceSamplesCounter;
    DateTimeOffset m_dtoDownloaded;

    public MissionData(long lAddress, DateTime dtStart, int nDeviceSamplesCounter, MissionDescriptor mi, MissionLogs Logs, DateTimeOffset dtDownloaded)
    {
      m_lAddress = lAddress;
      m_MissionParameters = mi;
      m_Logs = Logs;
      m_dtStart = dtStart;
      m_nDeviceSamplesCounter = nDeviceSamplesCounter;
      m_dtoDownloaded = dtDownloaded;
    }

    /// <summary>
    /// The id, address, start and parameters elements are required; if one is absent or empty,
    /// MissionDataLoadException is thrown. A malformed value throws FormatException, which is
    /// rewrapped below as a MissionDataLoadException with the original as the inner exception.
    /// </summary>
    public MissionData(XmlNode xnData)
    {
      try
      {
        var id = xnData["id"]?.InnerText;
        if (String.IsNullOrEmpty(id))
          throw new MissionDataLoadException("Missing Id");
        m_Id = Guid.Parse(id);

        var address = xnData["address"]?.InnerText;
        if (String.IsNullOrEmpty(address))
          throw new MissionDataLoadException("Missing address");
        m_lAddress = XmlConvert.ToInt64(address);

        var start = xnData["start"]?.InnerText;
        if (String.IsNullOrEmpty(start))
          throw new MissionDataLoadException("Missing Start");
        // RoundtripKind keeps the DateTimeKind that Save recorded.
        m_dtStart = XmlConvert.ToDateTime(start, XmlDateTimeSerializationMode.RoundtripKind);

        var deviceSampleCounter = xnData["device-sample-counter"]?.InnerText;
        // A missing counter loads as -1; Save writes the -1 back, so the value survives another
        // round trip.
        m_nDeviceSamplesCounter = String.IsNullOrEmpty(deviceSampleCounter) ? -1 : XmlConvert.ToInt32(deviceSampleCounter);

        // A missing collection time loads as DateTimeOffset.MinValue.
        var ctime = xnData["collection-time"]?.InnerText;
        if (!String.IsNullOrEmpty(ctime))
          m_dtoDownloaded = XmlConvert.ToDateTimeOffset(ctime);
        else
          m_dtoDownloaded = DateTimeOffset.MinValue;

        var parameters = xnData["parameters"];
        if (parameters == null)
          throw new MissionDataLoadException("Missing parameters");

        m_MissionParameters = new MissionDescriptor(parameters);

        // Zero or more logs/log children; if there is no logs element, MissionLogs is empty.
        var logs = xnData.SelectNodes("logs/log");
        m_Logs = new MissionLogs();
        foreach (XmlNode xnLog in logs)
        {
          m_Logs.Add( new ChannelLog(xnLog) );
        }
      }
      catch (FormatException ex)
      {
        throw new MissionDataLoadException("Invalid mission data",ex);
      }
    }

    /// <summary>
    /// Writes only the child elements; the caller opens and closes the enclosing element, which is
    /// the node later handed to the XML constructor.
    /// </summary>
    public void Save(XmlWriter xwOut)
    {
      xwOut.WriteElementString("id",XmlConvert.ToString(Id));
      xwOut.WriteElementString("address", XmlConvert.ToString(m_lAddress));
      xwOut.WriteElementString("start", XmlConvert.ToString(m_dtStart, XmlDateTimeSerializationMode.RoundtripKind));
      xwOut.WriteElementString("device-sample-counter", XmlConvert.ToString(m_nDeviceSamplesCounter));
      xwOut.WriteElementString("collection-time", XmlConvert.ToString(m_dtoDownloaded));
      xwOut.WriteStartElement("parameters");
      m_MissionParameters.Save(xwOut);
      xwOut.WriteEndElement();
      xwOut.WriteStartElement("logs");
      foreach (var log in m_Logs.Channels)
      {
        xwOut.WriteStartElement("log");
        log.Save(xwOut);
        xwOut.WriteEndElement();
      }
      xwOut.WriteEndElement();
    }

    #region Members
    public Guid Id => m_Id;

    public long Address => m_lAddress;

    public int DeviceSampleCounter => m_nDeviceSamplesCounter;

    public MissionDescriptor Mission => m_MissionParameters;

    public DateTime MissionStartTime => m_dtStart;

    public MissionLogs Logs => m_Logs;

    public DateTimeOffset CollectionTime => m_dtoDownloaded;

    /// <summary>
    /// Falls back to the address as 16 hex digits when the descriptor is null or gives an empty
    /// string; for example, address 0x2A yields [000000000000002A].
    /// </summary>
    public override String ToString()
    {
      var str = m_MissionParameters?.ToString();
      if (String.IsNullOrEmpty(str))
        str = String.Format("[{0:X16}]", m_lAddress);
      return str;
    }
    #endregion
  }
}
