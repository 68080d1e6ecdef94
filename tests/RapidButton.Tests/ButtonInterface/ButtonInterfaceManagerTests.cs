/*
 * Tests ButtonInterfaceManager against a simulated 1-Wire bus. TestBus sets what is on the bus,
 * and each Write replaces the whole set of chips. ManagerRun starts a manager and collects its
 * events: arrivals, removals, programming attempts and results, downloads, stops, errors and
 * progress. WaitFor blocks until an item matching its predicate arrives and returns it. The
 * ONEWIRE_BUS environment variable selects the bus, so tests that touch it share one collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ButtonInterface;
using OneWire.Container;
using Xunit;

namespace RapidButton.Tests.Buttons
{
	[Collection("ONEWIRE_BUS")]
	public class ButtonInterfaceManagerTests
	{
		[Fact]
		public void GetInterface_ReportsAMissingDriverAndAMissingAdapter()
		{
			using (var Bus = new TestBus())
			{
				// With no bus configured, the driver itself is reported missing, but a configured
				// path whose file does not exist counts as a missing adapter instead.
				Environment.SetEnvironmentVariable("ONEWIRE_BUS", null);
				Assert.Throws<DllNotFoundException>(() => ButtonInterfaceManager.GetInterface(false));

				Environment.SetEnvironmentVariable("ONEWIRE_BUS", Bus.FilePath + ".missing");
				Assert.Throws<NoButtonAdapterException>(() => ButtonInterfaceManager.GetInterface(false));
			}
		}

		[Fact]
		public void Detection_ReportsArrivalsWithSupportAndRemovals()
		{
			using (var Bus = new TestBus())
			using (var Run = new ManagerRun())
			{
				// The adapter chip, two loggers and a chip of an unknown family are all on the bus
				// at once. Each arrival is awaited by address, so the order of the events doesn't
				// matter.
				Bus.Write(TestBus.AdapterChip, TestBus.Logger21, TestBus.Logger41, TestBus.Unsupported);

				var e21 = Run.WaitForDevice(TestBus.Address21);
				var e41 = Run.WaitForDevice(TestBus.Address41);
				var eOther = Run.WaitForDevice(TestBus.AddressUnsupported);
				Assert.Equal(("DS1921", true), (e21.Name, e21.Supported));
				Assert.Equal(("DS1923", true), (e41.Name, e41.Supported));
				Assert.False(eOther.Supported);
				Assert.Equal("Device is an unknown type ({0})", eOther.Name);
				// The adapter's own family 81 chip is never reported.
				Assert.Equal(3, Run.NewDevices.Items.Count);

				// Leaving the DS1921 out of the next write is what makes the manager report it as
				// removed. The interface stays valid after the removal.
				Bus.Write(TestBus.AdapterChip, TestBus.Logger41, TestBus.Unsupported);
				Assert.NotNull(Run.Removed.WaitFor(x => x.Address == TestBus.Address21));
				Assert.True(Run.Manager.IsInterfaceValid());
			}
		}

		[Theory]
		[InlineData(TestBus.Address21)]
		[InlineData(TestBus.Address41)]
		public void Download_FromTheExampleBus_GivesTheLoggedMission(long lAddress)
		{
			// Expected values come from the example file that FromExample loads. The address
			// attribute is hex text, parsed in base 16 and matched against the theory's address.
			XElement xeButton = XDocument.Load(TestBus.ExampleFile).Root.Elements("button")
				.Single(x => Convert.ToInt64((string)x.Attribute("address"), 16) == lAddress);
			XElement xeMission = xeButton.Element("mission");
			double[] adTemperatures = Numbers(xeMission.Element("temperature"));
			double[] adHumidities = Numbers(xeMission.Element("humidity"));
			DateTime dtStart = DateTime.Parse((string)xeMission.Attribute("start")).ToUniversalTime();
			TimeSpan tsPeriod = System.Xml.XmlConvert.ToTimeSpan((string)xeMission.Attribute("sample-period"));

			using (TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				MissionData Data = Run.Download(lAddress);

				Assert.NotNull(Data);
				// The memory element holds text like name=value; the part after the equals sign,
				// without the trailing semicolon, is the mission tag.
				Assert.Equal(xeButton.Element("memory").Value.Split('=')[1].TrimEnd(';'), Data.Mission.Tag);
				Assert.Equal(dtStart, Data.MissionStartTime.ToUniversalTime());
				Assert.Equal(adTemperatures.Length, Data.DeviceSampleCounter);
				ChannelLog Temperature = Data.Logs.SelectChannels(ChannelType.Temperature).Single();
				Assert.Equal(tsPeriod, Temperature.GetTime(1) - Temperature.GetTime(0));
				Assert.Equal(dtStart, Temperature.GetTime(0).ToUniversalTime());
				// A DS1921 logs whole half degrees.
				double[] adExpected = lAddress == TestBus.Address21
					? adTemperatures.Select(t => Math.Round((t + 40) * 2) / 2 - 40).ToArray() : adTemperatures;
				// Each expected DS1921 reading is rounded to the nearest half degree on a scale
				// shifted by 40. For example, 21.3 becomes (61.3 × 2 = 122.6, rounded to 123) / 2
				// − 40 = 21.5.
				Assert.Equal(adExpected, Temperature.Measurements);
				Assert.Equal(adHumidities, Data.Logs.SelectChannels(ChannelType.Humidity).SelectMany(x => x.Measurements).ToArray());
				// Only the DS1923 has a humidity channel. For the DS1921 the file has no humidity
				// element, so Numbers gives an empty array.
				Assert.Equal(lAddress == TestBus.Address41, Data.Logs.CountLogs(ChannelType.Humidity) == 1);
				Assert.Equal(100, Run.Progress.WaitFor(x => x == 100));
			}
		}

		static double[] Numbers(XElement xe)
		{
			// A missing element gives an empty array. A null separator splits on any whitespace,
			// and the invariant culture keeps the decimal point independent of the machine's
			// settings.
			return xe == null ? new double[0] : xe.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
				.Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		}

		[Theory]
		[InlineData(TestBus.Address21, DateTimeKind.Local)]
		[InlineData(TestBus.Address41, DateTimeKind.Local)]
		// The tests run in a time zone behind UTC (test.runsettings).
		[InlineData(TestBus.Address21, DateTimeKind.Utc)]
		[InlineData(TestBus.Address41, DateTimeKind.Utc)]
		public void Mission_IsProgrammedVerifiedAndReadBack(long lAddress, DateTimeKind Kind)
		{
			using (TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				Run.WaitForDevice(lAddress);
				DateTime dtPlanned = DateTime.Now.AddMinutes(30);
				// The same planned moment is passed as either local or UTC time, so the manager
				// must treat both kinds as one instant.
				Run.Manager.QueueToMission(new MissionConfiguration(lAddress, Kind == DateTimeKind.Utc ? dtPlanned.ToUniversalTime() : dtPlanned,
					TimeSpan.FromMinutes(1), new MissionDescriptor("Q17z")));

				// Each attempt raises a Programming event. A single item means this mission passed
				// verification on the first try.
				var Result = Run.Programmed.WaitFor(x => true);
				Assert.True(Result.Succeeded, Result.ErrorMessage);
				Assert.Equal("Q17z", Result.MissionRecord.MissionConfigurationActual.Description.Tag);
				Assert.Single(Run.Programming.Items);

				MissionData Data = Run.Download(lAddress);
				Assert.Equal("Q17z", Data.Mission.Tag);
				// The start delay is whole minutes, so the device starts up to a minute early.
				Assert.InRange((dtPlanned - Data.MissionStartTime.ToLocalTime()).TotalMinutes, 0, 1.1);
				// A freshly programmed mission has no samples yet. The DS1923 reports two channels
				// and the DS1921 one.
				Assert.All(Data.Logs.Channels, x => Assert.Empty(x.Measurements));
				Assert.Equal(lAddress == TestBus.Address41 ? 2 : 1, Data.Logs.Channels.Count);
			}
		}

		[Fact]
		public void Mission_ThatFailsVerification_IsTriedThreeTimesAndReported()
		{
			using (TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				Run.WaitForDevice(TestBus.Address41);
				// The DS1922/DS1923 check refuses a start more than 5 minutes in the past.
				Run.Manager.QueueToMission(new MissionConfiguration(TestBus.Address41, DateTime.Now.AddMinutes(-10),
					TimeSpan.FromMinutes(10), new MissionDescriptor("Late")));

				var Result = Run.Programmed.WaitFor(x => true);
				Assert.False(Result.Succeeded);
				// The attempt count, the Programming events and the final failure show three
				// tries, each refused by the same check.
				Assert.Equal(3, Result.MissionRecord.Attempts);
				Assert.StartsWith("Mission should start in", Result.ErrorMessage);
				Assert.Equal(3, Run.Programming.Items.Count);
			}
		}

		[Fact]
		public void Stop_EndsTheMissionThreadWithMissionsStillQueued()
		{
			using (TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				Run.WaitForDevice(TestBus.Address21);
				for (int i = 0; i < 20; i++)
					Run.Manager.QueueToMission(new MissionConfiguration(TestBus.Address21, DateTime.Now.AddMinutes(30),
						TimeSpan.FromMinutes(1), new MissionDescriptor("S" + i)));

				Run.Manager.Stop();
				// The pause gives the mission thread time to finish or drop its work before the
				// count is read.
				System.Threading.Thread.Sleep(500);

				// Only a mission that had begun before the stop is programmed.
				Assert.InRange(Run.Programming.Items.Count, 0, 1);
			}
		}

		[Theory]
		[InlineData(TestBus.Address21)]
		[InlineData(TestBus.Address41)]
		public void StopMission_StopsTheButtonAndItsClock(long lAddress)
		{
			using (var Bus = TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				Run.WaitForDevice(lAddress);
				Run.Manager.StopMission(lAddress);

				Assert.Equal(lAddress, Run.Stopped.WaitFor(x => true));
				var Container = OneWire.OneWireAccessProvider.getDefaultAdapter().getDeviceContainer(lAddress);
				// The adapter is asked directly, not through the manager, to confirm the button's
				// clock really stopped.
				Assert.False(((ClockContainer)Container).isClockRunning(Container.readDevice()));
				Assert.Empty(Run.Errors.Items);
			}
		}

		[Theory]
		[InlineData("download", TestBus.Address21, "is not on the 1-Wire bus")]
		[InlineData("stop", TestBus.Address41, "is not on the 1-Wire bus")]
		[InlineData("download", TestBus.AddressUnsupported, "Unable to access")]
		public void Operations_OnARemovedOrUnsupportedButton_RaiseDeviceError(string strOperation, long lAddress, string strMessage)
		{
			using (var Bus = TestBus.FromExample())
			using (var Run = new ManagerRun())
			{
				Run.WaitForDevice(lAddress);
				// Only the unknown chip remains, so both loggers leave the bus. The unsupported
				// chip is still present, which is why no removal is awaited for it and its error
				// reads differently.
				Bus.Write(TestBus.Unsupported);
				if (lAddress != TestBus.AddressUnsupported)
					Run.Removed.WaitFor(x => x.Address == lAddress);

				if (strOperation == "download")
					Run.Manager.StartDataDownload(lAddress);
				else
					Run.Manager.StopMission(lAddress);

				Assert.Contains(strMessage, Run.Errors.WaitFor(x => true));
				// After an error, neither data nor a stop event may follow.
				Assert.Empty(Run.Data.Items);
				Assert.Empty(Run.Stopped.Items);
			}
		}

		[Fact]
		public void AutoDownload_DownloadsButtonsPluggedInAfterTheStart()
		{
			using (var Bus = new TestBus(TestBus.Logger41))
			using (var Run = new ManagerRun(bAutoDownload: true))
			{
				Run.WaitForDevice(TestBus.Address41);
				// The pause lets the DS1923 count as present at the start, so only the DS1921
				// written next is treated as newly plugged in.
				System.Threading.Thread.Sleep(1200);
				Bus.Write(TestBus.Logger41, TestBus.Logger21);

				MissionData Data = Run.Data.WaitFor(x => true);
				Assert.Equal(TestBus.Address21, Data.Address);
				// A42x is the tag of the DS1921 that TestBus supplies.
				Assert.Equal("A42x", Data.Mission.Tag);
				// Buttons already plugged in when the manager starts are not downloaded.
				Assert.Single(Run.Data.Items);
			}
		}
	}
}
