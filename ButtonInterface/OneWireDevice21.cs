/*
 * Drives OneWireContainer21 devices, whose missions log temperature only. Start reprograms the
 * device inside one exclusive adapter block, and VerifyMission then reads the device back,
 * throwing MissionValidationException on any mismatch. The container setters change only the
 * cached bytes in m_abyDeviceState, which reach the device when writeDevice is called. The
 * download helpers call CacheState without forcing, so they share one state read.
 */
using System;
using System.Diagnostics;
using NLog;
using OneWire.Adapter;
using OneWire.Container;

namespace ButtonInterface
{
	[OneWireDeviceMapping(typeof(OneWireContainer21))]
	internal class OneWireDevice21 : OneWireDeviceBase, IOneWireDevice
	{
		// Support for Intelli-Buttons
		private readonly OneWireContainer21 m_Container;


		internal OneWireDevice21(OneWireContainer21 Container) : base(Container)
		{
			if (Container == null)
				throw new ArgumentNullException("Container");

			m_Container = Container;
		}


		public MissionConfiguration Start(MissionConfiguration di)
		{
			if (m_lDevice != di.Address)
				throw new ArgumentOutOfRangeException("di", "Device address doesn't match");
			if (di.MissionStartTime.Kind == DateTimeKind.Unspecified)
				throw new ArgumentOutOfRangeException("MissionStartTime", "Kind is required");

			// The delay is in whole minutes, truncated and never negative: a start 90.7 minutes
			// ahead gives 90, and a past start gives 0. The cast to DateTimeOffset depends on the
			// DateTime Kind, which is why Unspecified is rejected above.
			TimeSpan MissionStartDelay = (DateTimeOffset)di.MissionStartTime - DateTimeOffset.UtcNow;
			int nDelayInMinutes = (int)MissionStartDelay.TotalMinutes;
			if (nDelayInMinutes < 0)
				nDelayInMinutes = 0;

			// Should be using transaction support on Intellibuttons, but doesn't matter anyway
			using (new ExclusiveBlock(m_Container.getAdapter()))
			{
				// Button might be running
				m_Container.disableMission();

				// Erase data memory
				m_Container.clearMemory();

				WriteMissionInfo(di.Description);
				// The state is read again after the memory writes, so the setters below edit
				// current device bytes.
				CacheState(true);
				// Update the device
				m_Container.setClock(ButtonClock.Now, m_abyDeviceState);
				// These setters only edit the cached state; the write follows, and only after it
				// is the mission enabled, at the whole-minute rate MissionConfiguration keeps
				// within 1 to 255.
				m_Container.setMissionStartDelay(nDelayInMinutes, m_abyDeviceState);
				// Make sure the clock is enabled and running.
				m_Container.setClockRunEnable(true, m_abyDeviceState);

				// Clear the rollover flag.
				int RestartBit = 8;  //Mission restart flag in control register (page1 byte A)
				// Clears the same flag bit that VerifyMission later requires to be off.
				m_Container.setFlag(526, (byte)RestartBit, false, m_abyDeviceState);

				// Writes the cached device state back to the device.
				m_Container.writeDevice(m_abyDeviceState);

				// Start the mission (section 5 of SFN 378)
				m_Container.enableMission((int)di.SampleRate.TotalMinutes);
			}

			// Read back mission information
			return VerifyMission(di, nDelayInMinutes);
		}

		/// <summary>
		/// Turns the clock off only when the container allows it; this reuses any cached state
		/// rather than forcing a read.
		/// </summary>
		public void Stop()
		{
			using (new ExclusiveBlock(m_Container.getAdapter(), "stop mission"))
			{
				m_Container.disableMission();

			
				if (m_Container.canDisableClock())
				{
					// Put the device in low-power mode
					CacheState(false);
					m_Container.setClockRunEnable(false, m_abyDeviceState);
					m_Container.writeDevice(m_abyDeviceState);
				}
			}
		}


		/// <summary>
		/// Runs after Start's exclusive block is released and takes its own block. A new device
		/// object on the same container forces a fresh state read, so the checks see what the
		/// device now holds.
		/// </summary>
		private MissionConfiguration VerifyMission(MissionConfiguration di, int nMissionStartDelay)
		{
			OneWireDevice21 owd = new OneWireDevice21(this.m_Container);

			using (new ExclusiveBlock(owd.m_Container.getAdapter()))
			{
				owd.CacheState(true);
				// Clock should be running
				owd.CheckClock();

				// MinValue means the device reports zero minutes, which is an error if a delay was
				// requested. Otherwise the requested start may be at most 5 minutes later than the
				// reported one.
				DateTime dtStart = owd.GetMissionStartTime();
				if (dtStart == DateTime.MinValue)
				{
					if (nMissionStartDelay != 0)
						throw new MissionValidationException(
							$"Mission has started but shouldn't start for {nMissionStartDelay} minutes");
				}
				else
				{
					if (((DateTimeOffset)di.MissionStartTime - dtStart).TotalMinutes > 5)
						throw new MissionValidationException("Error in start time");
				}

				if (owd.m_Container.getFlag(526, 8, owd.m_abyDeviceState) == true)
					throw new MissionValidationException("Error in rollover flag");

				MissionDescriptor mi = owd.GetMissionInformation();
				if (!di.Description.DataEqual(mi))
					throw new MissionValidationException("Mission data error");

				return new MissionConfiguration(di.Address, di.MissionStartTime, di.SampleRate, mi);
			}
		}
		

		/// <summary>
		/// When the device reports no start time, the first temperature sample's time is used
		/// instead; that time is itself MinValue when the log is empty.
		/// </summary>
		public MissionData DownloadData(IProgress<double> ProgressReport = null)
		{
			MissionDescriptor mission = GetMissionInformation();
			DateTime dtMissionStart = GetMissionStartTime();
			int nNumberOfSamples = GetDeviceSamplesCounter();
			MissionLogs missionLogs = new MissionLogs();

			ChannelLog tlog = GetTemperatureData(ProgressReport);
			// Work-around for Button Issue, have to specify start time
			if (dtMissionStart == DateTime.MinValue)
				dtMissionStart = tlog.GetTime(0);

			missionLogs.Add(tlog);

			return new MissionData(m_lDevice, dtMissionStart, nNumberOfSamples,
				mission, missionLogs,  DateTimeOffset.Now);
		}

		/// <summary>
		/// Reads a 16-bit minute count with its low byte at index 18 and its high byte at 19, so
		/// 0x2C and 0x01 give 300 minutes. That count is added to the time the state was read and
		/// the sum is returned as local time; zero returns MinValue.
		/// </summary>
		private DateTime GetMissionStartTime()
		{
			CacheState();
			byte bL = m_abyDeviceState[18];
			int nM = m_abyDeviceState[19];
			nM <<= 8;
			nM |= bL;
			if (nM > 0)
				return (m_utcStateRead + new TimeSpan(0, nM, 0)).ToLocalTime();
			return DateTime.MinValue;
		}

		private int GetDeviceSamplesCounter()
		{
			CacheState();
			return m_Container.getDeviceSamplesCounter(m_abyDeviceState);
		}

		/// <summary>
		/// The container decodes each logged byte to degrees Celsius. The first sample time is the
		/// mission time stamp plus the first-log offset in milliseconds, and is set only when data
		/// exists.
		/// </summary>
		private ChannelLog GetTemperatureData(IProgress<double> ProgressReporter)
		{
			CacheState();
			byte[] aTemperatureData = m_Container.getTemperatureLog(m_abyDeviceState, ProgressReporter);
			double[] adRealTemperatures = new double[aTemperatureData.Length];
			for (int i = 0; i < aTemperatureData.Length; i++)
			{
				adRealTemperatures[i] = m_Container.decodeTemperature(aTemperatureData[i]);
			}
			DateTime dt = DateTime.MinValue;
			if (aTemperatureData.Length != 0)
			{
				ButtonTimeStamp bts = m_Container.getMissionTimeStamp(m_abyDeviceState);
				dt = bts.DateTime() + TimeSpan.FromMilliseconds(m_Container.getFirstLogOffset(m_abyDeviceState));
			}
			TimeSpan tsSamplePeriod = TimeSpan.FromMinutes(m_Container.getSampleRate(m_abyDeviceState));
			return new ChannelLog(ChannelType.Temperature, ChannelUnits.DegreesCelsius, 
				dt, tsSamplePeriod, adRealTemperatures);
		}
	}
}
