/*
 * Checks how MissionData and MissionDescriptor are read and written. A mission downloaded from the
 * example bus file through ManagerRun must come back unchanged after saving to XML and loading
 * again. Each required element, removed or garbled in a valid document, must raise
 * MissionDataLoadException with a set message, while optional values fall back to defaults. A
 * descriptor written to raw memory must read back. The class joins the ONEWIRE_BUS collection
 * because TestBus points that environment variable at its own file while it lives.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ButtonInterface;
using Xunit;

namespace RapidButton.Tests.Buttons
{
	/// <summary>
	/// xUnit does not run classes of one collection in parallel, so two tests never set ONEWIRE_BUS
	/// at the same time.
	/// </summary>
	[Collection("ONEWIRE_BUS")]
	public class MissionDataTests
	{
		/// <summary>Saves the way MissionDataCache does: the children of a mission-data element.</summary>
		static string Save(MissionData Data)
		{
			var sb = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(sb))
			{
				xw.WriteStartElement("mission-data");
				// Data.Save writes only the children, so this wrapper gives Load a single root
				// element.
				Data.Save(xw);
				xw.WriteEndElement();
			}
			return sb.ToString();
		}

		static MissionData Load(string strXml)
		{
			var xd = new XmlDocument();
			xd.LoadXml(strXml);
			return new MissionData(xd.DocumentElement);
		}

		[Fact]
		public void DownloadedMission_SurvivesTheXmlRoundTrip()
		{
			MissionData Downloaded;
			// Both are disposed before the checks, so the manager stops and ONEWIRE_BUS is
			// restored once the download returns.
			using (TestBus.FromExample())
			using (var Run = new ManagerRun())
				Downloaded = Run.Download(TestBus.Address41);

			MissionData Loaded = Load(Save(Downloaded));

			Assert.Equal(Downloaded.Id, Loaded.Id);
			Assert.Equal(Downloaded.Address, Loaded.Address);
			Assert.Equal(Downloaded.MissionStartTime, Loaded.MissionStartTime);
			Assert.Equal(Downloaded.MissionStartTime.Kind, Loaded.MissionStartTime.Kind);
			Assert.Equal(Downloaded.DeviceSampleCounter, Loaded.DeviceSampleCounter);
			// Compared in whole Unix seconds, so a difference under one second still passes.
			Assert.Equal(Downloaded.CollectionTime.ToUnixTimeSeconds(), Loaded.CollectionTime.ToUnixTimeSeconds());
			Assert.Equal("B7", Loaded.Mission.Tag);
			Assert.Equal("B7", Loaded.ToString());
			Assert.Equal(2, Loaded.Logs.Channels.Count);
			foreach (var Pair in Downloaded.Logs.Channels.Zip(Loaded.Logs.Channels, (d, l) => new { d, l }))
			{
				Assert.Equal(Pair.d.DataType, Pair.l.DataType);
				Assert.Equal(Pair.d.Units, Pair.l.Units);
				Assert.Equal(Pair.d.Measurements, Pair.l.Measurements);
				// Comparing GetTime(2) covers each log's timing, which the other assertions leave
				// out.
				Assert.Equal(Pair.d.GetTime(2), Pair.l.GetTime(2));
			}
		}

		/// <summary>
		/// The smallest document that loads; address 33 is decimal, 0x21 in hex, which ToString
		/// shows below.
		/// </summary>
		const string c_strValid = "<mission-data><id>6f9619ff-8b86-d011-b42d-00c04fc964ff</id><address>33</address>"
			+ "<start>2024-03-04T08:00:00Z</start><parameters><descriptor key='t'>A1</descriptor></parameters>"
			+ "<logs><log><first>2024-03-04T08:00:00Z</first><period>PT10M</period><data-type>Temperature</data-type>"
			+ "<units>DegreesCelsius</units><measurements><m>4.5</m></measurements></log></logs></mission-data>";

		[Theory]
		[InlineData("<id>6f9619ff-8b86-d011-b42d-00c04fc964ff</id>", "", "Missing Id")]
		[InlineData("<id>6f9619ff-8b86-d011-b42d-00c04fc964ff</id>", "<id>not-a-guid</id>", "Invalid mission data")]
		[InlineData("<address>33</address>", "<address>0x21</address>", "Invalid mission data")]
		[InlineData("<start>2024-03-04T08:00:00Z</start>", "", "Missing Start")]
		[InlineData("<parameters><descriptor key='t'>A1</descriptor></parameters>", "", "Missing parameters")]
		[InlineData("<period>PT10M</period>", "", "Missing period")]
		[InlineData("<m>4.5</m>", "<m>warm</m>", "Invalid mission data")]
		public void MalformedFile_GivesMissionDataLoadException(string strPart, string strReplacement, string strMessage)
		{
			Assert.Equal("A1", Load(c_strValid).Mission.Tag);

			// Replace needs strPart to appear verbatim in c_strValid; an empty replacement removes
			// the element.
			var ex = Assert.Throws<MissionDataLoadException>(() => Load(c_strValid.Replace(strPart, strReplacement)));
			Assert.Equal(strMessage, ex.Message);
		}

		[Fact]
		public void MissingOptionalValues_LoadAsDefaults()
		{
			MissionData Data = Load(c_strValid.Replace("<parameters><descriptor key='t'>A1</descriptor></parameters>", "<parameters/>"));

			// -1 and DateTimeOffset.MinValue are what a document without a sample counter or
			// collection time loads as.
			Assert.Equal(-1, Data.DeviceSampleCounter);
			Assert.Equal(DateTimeOffset.MinValue, Data.CollectionTime);
			// Without a tag ToString gives the address as 16 hex digits in brackets: 33 becomes
			// 0000000000000021.
			Assert.Equal("[0000000000000021]", Data.ToString());
		}

		[Theory]
		[InlineData("A42x", true)]
		[InlineData(null, false)]
		public void MissionDescriptor_WrittenToMemory_ReadsBack(string strTag, bool bHeader)
		{
			var md = strTag == null ? new MissionDescriptor(false) : new MissionDescriptor(strTag);
			// ToRaw output is copied into a 64-byte block, so the reader also sees trailing zero
			// bytes as device memory would.
			byte[] abyMemory = new byte[64];
			md.ToRaw().CopyTo(abyMemory, 0);

			var mdRead = new MissionDescriptor(abyMemory);
			// Only the tagged descriptor is expected to leave a valid header in memory.
			Assert.Equal(bHeader, MissionDescriptor.ValidHeader(abyMemory));
			Assert.Equal(md.HasTag, mdRead.HasTag);
			Assert.Equal(md.Tag, mdRead.Tag);
		}

		[Theory]
		[InlineData("n8i:t=A42x;k=v=w;x;", "A42x")]
		[InlineData("zz8i:t=A42x;", "")]
		[InlineData("n8i", "")]
		public void MissionDescriptor_ReadsOnlyAHeaderedPair(string strMemory, string strTag)
		{
			// The rows show that the tag is read only after the n8i: header, that later pairs such
			// as k=v=w or a bare x do not disturb it, and that a wrong prefix or a header with no
			// pairs gives an empty tag.
			Assert.Equal(strTag, new MissionDescriptor(Encoding.UTF8.GetBytes(strMemory)).Tag);
		}
	}
}
