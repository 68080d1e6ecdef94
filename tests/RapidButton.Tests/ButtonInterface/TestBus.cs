using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ButtonInterface;

namespace RapidButton.Tests.Buttons
{
	/// <summary>
	/// A bus file of the 1-Wire stand-in in a temporary folder. ONEWIRE_BUS names it while the object
	/// lives, so the test classes that use it share the collection "ONEWIRE_BUS". Each new file is a
	/// new bus: its buttons start from what the file says.
	/// </summary>
	sealed class TestBus : IDisposable
	{
		public const long Address21 = unchecked((long)0xDB00000012A4C721);
		public const long Address41 = unchecked((long)0xB20000003B9E2141);
		public const long AddressUnsupported = unchecked((long)0xBF000001577A3D01);

		public const string Logger21 = "<button address='DB00000012A4C721'><mission start='2024-03-04T08:00:00Z' sample-period='PT10M'>"
			+ "<temperature>4.5 21.625 -3</temperature></mission><memory>n8i:t=A42x;</memory></button>";
		public const string Logger41 = "<button address='B20000003B9E2141'><mission start='2024-03-05T12:30:00Z' sample-period='PT5M'>"
			+ "<temperature>21.5 21.625 22</temperature><humidity>45.2 45.6 46.1</humidity></mission><memory>n8i:t=B7;</memory></button>";
		public const string Unsupported = "<button address='BF000001577A3D01'/>";
		/// <summary>Family 81, the adapter's own id chip, which the manager never reports.</summary>
		public const string AdapterChip = "<button address='4F00000012345681'/>";

		readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "bus-" + Guid.NewGuid().ToString("N"));
		readonly string m_strPrevious = Environment.GetEnvironmentVariable("ONEWIRE_BUS");

		public TestBus(params string[] astrButtons)
		{
			Directory.CreateDirectory(m_strFolder);
			Write(astrButtons);
			Environment.SetEnvironmentVariable("ONEWIRE_BUS", FilePath);
		}

		/// <summary>A copy of the example bus file shipped in stubs/OneWire.</summary>
		public static TestBus FromExample()
		{
			var Bus = new TestBus();
			File.Copy(ExampleFile, Bus.FilePath, true);
			return Bus;
		}

		public static string ExampleFile
		{
			get
			{
				for (var di = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); di != null; di = di.Parent)
				{
					string strPath = Path.Combine(di.FullName, "stubs", "OneWire", "bus.xml");
					if (File.Exists(strPath))
						return strPath;
				}
				throw new FileNotFoundException("stubs/OneWire/bus.xml");
			}
		}

		public string FilePath => Path.Combine(m_strFolder, "bus.xml");

		public void Write(params string[] astrButtons)
		{
			// Mono refuses the write while the monitor thread is reading the file; it is tried again.
			for (int i = 0; ; i++)
			{
				try
				{
					File.WriteAllText(FilePath, "<bus>" + string.Concat(astrButtons) + "</bus>");
					return;
				}
				catch (IOException) when (i < 20)
				{
					Thread.Sleep(50);
				}
			}
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("ONEWIRE_BUS", m_strPrevious);
			try { Directory.Delete(m_strFolder, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// Events of one kind, collected from any thread.
	/// </summary>
	sealed class Recorded<T>
	{
		readonly List<T> m_Items = new List<T>();

		public void Add(T Item)
		{
			lock (m_Items)
			{
				m_Items.Add(Item);
				Monitor.PulseAll(m_Items);
			}
		}

		public List<T> Items
		{
			get { lock (m_Items) return new List<T>(m_Items); }
		}

		/// <summary>The first item that matches, waiting up to nTimeout ms; default(T) when none came.</summary>
		public T WaitFor(Func<T, bool> Match, int nTimeout = 20000)
		{
			DateTime dtEnd = DateTime.UtcNow.AddMilliseconds(nTimeout);
			lock (m_Items)
			{
				while (true)
				{
					foreach (T Item in m_Items)
						if (Match(Item))
							return Item;
					TimeSpan tsLeft = dtEnd - DateTime.UtcNow;
					if (tsLeft <= TimeSpan.Zero)
						return default(T);
					Monitor.Wait(m_Items, tsLeft);
				}
			}
		}
	}

	/// <summary>
	/// A started ButtonInterfaceManager, as ButtonUIManager creates it, with every event recorded.
	/// Posted events run on the thread pool through a plain SynchronizationContext.
	/// </summary>
	sealed class ManagerRun : IDisposable
	{
		readonly SynchronizationContext m_PreviousContext = SynchronizationContext.Current;
		public readonly ButtonInterfaceManager Manager;
		public readonly Recorded<NewDeviceEventArgs> NewDevices = new Recorded<NewDeviceEventArgs>();
		public readonly Recorded<DeviceRemovedEventArgs> Removed = new Recorded<DeviceRemovedEventArgs>();
		public readonly Recorded<MissionData> Data = new Recorded<MissionData>();
		public readonly Recorded<double> Progress = new Recorded<double>();
		public readonly Recorded<DeviceMissionStartedEventArgs> Programming = new Recorded<DeviceMissionStartedEventArgs>();
		public readonly Recorded<DeviceMissionedEventArgs> Programmed = new Recorded<DeviceMissionedEventArgs>();
		public readonly Recorded<long> Stopped = new Recorded<long>();
		public readonly Recorded<string> Errors = new Recorded<string>();

		public ManagerRun(bool bAutoDownload = false)
		{
			SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
			Manager = ButtonInterfaceManager.GetInterface(bAutoDownload);
			Manager.NewDeviceDetected += (s, e) => NewDevices.Add(e);
			Manager.DeviceRemoved += (s, e) => Removed.Add(e);
			Manager.ReceivedDeviceData += (s, e) => Data.Add(e.Info);
			Manager.DownloadProgress += (s, e) => Progress.Add(e.Progress);
			Manager.DeviceProgrammingStarted += (s, e) => Programming.Add(e);
			Manager.DeviceProgrammingComplete += (s, e) => Programmed.Add(e);
			Manager.DeviceMissionStopped += (s, e) => Stopped.Add(e.DeviceAddress);
			Manager.DeviceError += (s, e) => Errors.Add(e.ErrorMessage);
			Manager.Start();
		}

		/// <summary>Waits until the monitor has reported the button.</summary>
		public NewDeviceEventArgs WaitForDevice(long lAddress)
		{
			return NewDevices.WaitFor(x => x.Address == lAddress);
		}

		public MissionData Download(long lAddress)
		{
			WaitForDevice(lAddress);
			Manager.StartDataDownload(lAddress);
			return Data.WaitFor(x => x.Address == lAddress);
		}

		public void Dispose()
		{
			Manager.Stop();
			SynchronizationContext.SetSynchronizationContext(m_PreviousContext);
		}
	}
}
