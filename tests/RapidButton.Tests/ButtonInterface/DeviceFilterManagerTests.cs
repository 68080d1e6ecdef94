/*
 * Tests DeviceFilterManager and DeviceRecord against device database XML kept in a temporary
 * folder that the constructor creates and Dispose deletes. Database builds a document with one
 * allow-unknown setting and one device entry, and WriteFile puts it on disk for Update or
 * BeginUpdate. The tests check how the setting is read, including a capitalised PROMPT. They check
 * that a bad or absent file leaves the list already loaded in force, and which operations
 * FilterDevice allows without asking. They also check that BeginUpdate loads the cached
 * DeviceDB.xml before a downloaded list replaces it and is written back over it.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using ButtonInterface.DeviceDatabase;
using Xunit;
using EFilter = ButtonInterface.DeviceDatabase.DeviceFilterManager.EFilter;
using EAllow = ButtonInterface.DeviceDatabase.DeviceFilterManager.EAllowUnknownDevices;

namespace RapidButton.Tests.Buttons
{
	public class DeviceFilterManagerTests : IDisposable
	{
		/// <summary>
		/// Hex id of the only device that Database lists; the FilterDevice rows pass address 0 to
		/// mean this device.
		/// </summary>
		const string c_strKnown = "DB00000012A4C721";
		/// <summary>
		/// A fresh GUID per instance keeps folders apart, and xUnit creates one instance per test,
		/// so each test gets its own folder.
		/// </summary>
		readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "devdb-" + Guid.NewGuid().ToString("N"));

		public DeviceFilterManagerTests()
		{
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			// The recursive delete also removes the cache file that BeginUpdate rewrites.
			Directory.Delete(m_strFolder, true);
		}

		/// <summary>
		/// strDevice becomes the inner XML of the device element, so callers pass children such as
		/// discard or calibration-expires; the empty default gives a known device with no flags.
		/// </summary>
		static string Database(string strAllow, string strDevice = "")
		{
			return "<c-temp-device-data xmlns='http://cTemp.TorviTor.com/data/DeviceDB.xsd'>"
				+ "<settings><allow-unknown-devices-to-be-used>" + strAllow + "</allow-unknown-devices-to-be-used></settings>"
				+ "<devices><device id='" + c_strKnown + "'>" + strDevice + "</device></devices></c-temp-device-data>";
		}

		string WriteFile(string strName, string strContent)
		{
			string strPath = Path.Combine(m_strFolder, strName);
			File.WriteAllText(strPath, strContent);
			return strPath;
		}

		[Theory]
		[InlineData("n", EAllow.No)]
		[InlineData("PROMPT", EAllow.Prompt)]
		[InlineData("y", EAllow.Yes)]
		public void Update_FromAValidFile_ReadsTheSetting(string strAllow, EAllow Expected)
		{
			var dfm = new DeviceFilterManager(null);

			dfm.Update(WriteFile("db.xml", Database(strAllow)));

			Assert.Equal(Expected, dfm.AllowUnknownDevices);
		}

		[Theory]
		[InlineData("truncated")]
		[InlineData("id", "21")]
		[InlineData("element", "<broken/>")]
		[InlineData("date", "<calibration-expires>soon</calibration-expires>")]
		[InlineData("missing")]
		public void Update_FromAnInvalidFile_KeepsTheLoadedList(string strFault, string strDetail = "")
		{
			var dfm = new DeviceFilterManager(null);
			// A valid list with setting n is loaded first, so the final assertion tells a kept
			// list (No) from a replaced one (Prompt).
			dfm.Update(WriteFile("good.xml", Database("n")));
			// For the id fault the device id becomes the short id "21"; the other faults put
			// strDetail inside the device element of a prompt database.
			string strBad = strFault == "id" ? Database("prompt").Replace(c_strKnown, strDetail) : Database("prompt", strDetail);
			// Dropping the last 10 characters cuts into the closing tags, so the XML cannot be
			// parsed.
			if (strFault == "truncated")
				strBad = strBad.Substring(0, strBad.Length - 10);

			// For the missing fault the path points at a file that is never written.
			dfm.Update(strFault == "missing" ? Path.Combine(m_strFolder, "missing.xml") : WriteFile("bad.xml", strBad));

			Assert.Equal(EAllow.No, dfm.AllowUnknownDevices);
		}

		[Theory]
		// No list loaded: every sensor may be used.
		[InlineData(null, "", 0x99, EFilter.Voyage, true)]
		// Unknown sensors.
		[InlineData("n", "", 0x99, EFilter.Calibration, true)]
		[InlineData("n", "", 0x99, EFilter.DownloadCalibration, true)]
		[InlineData("y", "", 0x99, EFilter.Voyage, true)]
		[InlineData("y", "", 0x99, EFilter.DownloadVoyage, true)]
		// Known sensors: a flag only refuses the operation it names, expiry only voyages.
		[InlineData("n", "<discard>voyage</discard><set-aside>download</set-aside>", 0, EFilter.Calibration, true)]
		[InlineData("n", "<set-aside>calibration</set-aside>", 0, EFilter.DownloadVoyage, true)]
		[InlineData("n", "<calibration-expires force='y'>2000-01-01</calibration-expires>", 0, EFilter.Calibration, true)]
		[InlineData("n", "<calibration-expires force='y'>2999-01-01T00:00:00</calibration-expires>", 0, EFilter.DownloadVoyage, true)]
		public void FilterDevice_AllowsWithoutAsking(string strAllow, string strDevice, long lAddress, EFilter Operation, bool bExpected)
		{
			var dfm = new DeviceFilterManager(null);
			if (strAllow != null)
				dfm.Update(WriteFile("db.xml", Database(strAllow, strDevice)));
			// Address 0 in the data selects the known device; 0x99 is not in the list.
			if (lAddress == 0)
				lAddress = Convert.ToInt64(c_strKnown, 16);

			Assert.Equal(bExpected, dfm.FilterDevice(lAddress, Operation));
		}

		[Fact]
		public void BeginUpdate_UsesTheLocalCacheThenSavesTheDownloadedList()
		{
			string strCache = WriteFile("DeviceDB.xml", Database("n"));
			string strRemote = WriteFile("remote.xml", Database("prompt"));
			var dfm = new DeviceFilterManager(null);

			// With no URL only the cache file is read, and the assertion runs straight after the
			// call, so the cached list must be in force when BeginUpdate returns.
			dfm.BeginUpdate(null, m_strFolder);
			Assert.Equal(EAllow.No, dfm.AllowUnknownDevices);

			// The download finishes later, hence the polling loop that follows.
			dfm.BeginUpdate(new Uri(strRemote).AbsoluteUri, m_strFolder);
			// Polls at most 100 times at 50 ms, about five seconds, until the downloaded setting
			// shows.
			for (int i = 0; i < 100 && dfm.AllowUnknownDevices != EAllow.Prompt; i++)
				Thread.Sleep(50);

			Assert.Equal(EAllow.Prompt, dfm.AllowUnknownDevices);
			// The downloaded list has been written over the cache file.
			Assert.Contains("prompt", File.ReadAllText(strCache));
			// An empty cache folder is refused with ArgumentNullException even when a source is
			// given.
			Assert.Throws<ArgumentNullException>(() => dfm.BeginUpdate(strRemote, ""));

			// A cache folder that is missing does not keep the downloaded list from being used.
			var dfmNoCache = new DeviceFilterManager(null);
			dfmNoCache.BeginUpdate(new Uri(strRemote).AbsoluteUri, Path.Combine(m_strFolder, "missing"));
			for (int i = 0; i < 100 && dfmNoCache.AllowUnknownDevices != EAllow.Prompt; i++)
				Thread.Sleep(50);
			Assert.Equal(EAllow.Prompt, dfmNoCache.AllowUnknownDevices);
		}

		[Theory]
		[InlineData("<device><calibration-expires force='Y'>2030-05-06</calibration-expires><set-aside>y</set-aside></device>", true, false, true)]
		[InlineData("<device><calibration-expires>2030-05-06T00:00:00</calibration-expires><discard>y</discard><set-aside>voyage</set-aside></device>", false, true, false)]
		public void DeviceRecord_ReadsOneDeviceEntry(string strEntry, bool bForce, bool bDiscard, bool bSetAside)
		{
			var xd = new XmlDocument();
			xd.LoadXml(strEntry);

			// The id is passed separately; the entry element here has no id attribute.
			var Record = new DeviceRecord(c_strKnown, xd.DocumentElement);

			Assert.True(Record.KnownDevice);
			Assert.Equal(new DateTime(2030, 5, 6), Record.CalibrationExpires);
			// A date-only value and one with a time but no zone both come back as local time.
			Assert.Equal(DateTimeKind.Local, Record.CalibrationExpires.Kind);
			// Upper-case Y in force counts as true, and in the second row a set-aside holding
			// voyage reads as false on the record.
			Assert.Equal((bForce, bDiscard, bSetAside), (Record.ForceExpiredCalibration, Record.Discard, Record.SetAside));
		}

		[Fact]
		public void DeviceRecord_WithoutAnEntry_IsAnUnknownDeviceThatNeverExpires()
		{
			var Record = new DeviceRecord(c_strKnown);

			Assert.False(Record.KnownDevice);
			Assert.Equal(DateTime.MaxValue, Record.CalibrationExpires);
			// An empty id is refused with ArgumentNullException, as is an empty cache folder in
			// BeginUpdate.
			Assert.Throws<ArgumentNullException>(() => new DeviceRecord(""));
		}
	}
}
