/*
 * Drives OneWireContainer41 devices, whose missions log temperature on channel 0 and humidity on
 * channel 1. Start stops and clears the device, writes the descriptor, sets alarms and
 * resolutions, and starts a mission on every channel inside one exclusive adapter block.
 * VerifyMission then checks the start delay, clock, rollover and descriptor through a fresh device
 * object. DownloadData loads the mission results once and turns each enabled channel into a
 * ChannelLog, reporting progress for each channel.
 */
using System;
using System.Diagnostics;
using NLog;
using OneWire.Adapter;
using OneWire.Container;

namespace ButtonInterface
{
	internal class OneWireDevice41 : OneWireDeviceBase, IOneWireDevice
	{
		private readonly OneWireContainer41 m_Container;


		public OneWireDevice41(OneWireContainer41 owc)
			: base(owc)
		{
			if (owc == null)
				throw new ArgumentNullException("owc");

			m_Container = owc; // We have to survive on our own container interface
		}

		public MissionConfiguration Start(MissionConfiguration cfg)
		{
			if (m_lDevice != cfg.Address)
				throw new ArgumentOutOfRangeException("cfg", "Device address doesn't match");
			if (cfg.MissionStartTime.Kind == DateTimeKind.Unspecified)
				throw new ArgumentOutOfRangeException("MissionStartTime", "Kind is required");

			// The delay is in whole minutes, truncated and never negative; a start 12.9 minutes
			// ahead gives 12.
			TimeSpan MissionStartDelay = (DateTimeOffset)cfg.MissionStartTime - DateTimeOffset.UtcNow;
			int nDelayInMinutes = (int)MissionStartDelay.TotalMinutes;
			if (nDelayInMinutes < 0)
				nDelayInMinutes = 0;


			// Should be using transaction support on Intellibuttons, but doesn't matter anyway
			using (new ExclusiveBlock(m_Container.getAdapter()))
			{
				// Button might be running
				// DS1922T-523
				// If the mission is rolled over you can't work-around this with this API
				m_Container.stopMission();

				// Erase data memory
				m_Container.clearMemory();

				WriteMissionInfo(cfg.Description);
				// A forced read after the memory writes, so later state-based reads use current
				// device bytes.
				CacheState(true);

				// Disables both alarm kinds on channels 0 and 1.
				m_Container.setMissionAlarmEnable(0, 1, false);
				m_Container.setMissionAlarmEnable(0, 0, false);
				m_Container.setMissionAlarmEnable(1, 1, false);
				m_Container.setMissionAlarmEnable(1, 0, false);
				// Each channel gets the first resolution the container lists for it.
				m_Container.setMissionResolution(0, m_Container.getMissionResolutions(0)[0]);
				m_Container.setMissionResolution(1, m_Container.getMissionResolutions(1)[0]);

				// Every channel the container reports is enabled.
				bool[] channel_enables = new bool[m_Container.getNumberMissionChannels()];
				for (int i = 0; i < channel_enables.Length; i++)
				{
					channel_enables[i] = true;
				}

				// The sample rate goes in as whole seconds, so a 10-minute rate becomes 600, while
				// the delay stays in minutes.
				m_Container.startNewMission((int)cfg.SampleRate.TotalSeconds, nDelayInMinutes, false, true,
					channel_enables);
			}

			// Read back mission information
			return VerifyMission(cfg, nDelayInMinutes);
		}

		/// <summary>
		/// Forces a fresh state read before turning the clock off, then writes the changed state
		/// back.
		/// </summary>
		public void Stop()
		{
			using (new ExclusiveBlock(m_Container.getAdapter(), "stop mission"))
			{
				m_Container.stopMission();

				
				if (m_Container.canDisableClock())
				{
					// Put the device in low-power mode
					CacheState(true);
					m_Container.setClockRunEnable(false, m_abyDeviceState);
					m_Container.writeDevice(m_abyDeviceState);
				}
			}
		}

		/// <summary>
		/// Runs after Start's exclusive block is released. The new device object forces its own
		/// state read, and the mission results are reloaded, so the checks see the device as it now
		/// is.
		/// </summary>
		private MissionConfiguration VerifyMission(MissionConfiguration cfg, int nMissionStartDelay)
		{
			// Re-login
			OneWireDevice41 owd = new OneWireDevice41(m_Container);

			using (new ExclusiveBlock(owd.m_Container.getAdapter()))
			{
				owd.CacheState(true);
				m_Container.loadMissionResults();
				// Clock should be running
				owd.CheckClock();

				// Right now I am using clock logic from Intelli-Button
				TimeSpan tsStartDelay = owd.GetMissionStartDelay();
				TimeSpan tsDelayFromRequestToButtonRequest = (DateTimeOffset)cfg.MissionStartTime - DateTimeOffset.Now;
				// Passes only when the device delay and the time left until the requested start
				// differ by at most 5 minutes in either direction; a 30-minute delay against 27.5
				// minutes left differs by 2.5 and passes.
				if (TimeSpan.FromMinutes(Math.Abs(tsStartDelay.TotalMinutes - tsDelayFromRequestToButtonRequest.TotalMinutes)).TotalMinutes > 5)
				{
					throw new MissionValidationException(
						$"Mission should start in {tsDelayFromRequestToButtonRequest.TotalMinutes} but device will start in {tsStartDelay.TotalMinutes}");
				}



				// Check rollover flag
				if (owd.m_Container.isMissionRolloverEnabled() == true)
					throw new MissionValidationException("Error in rollover flag");

				// Read back the user area and verify
				MissionDescriptor mi = owd.GetMissionInformation();
				// On a match, the returned configuration carries the descriptor read back from the
				// device.
				if (!cfg.Description.DataEqual(mi))
					throw new MissionValidationException("Mission data error");

				return new MissionConfiguration(cfg.Address, cfg.MissionStartTime, cfg.SampleRate, mi);
			}
		}

		/// <summary>
		/// The descriptor is read first; mission results are then loaded before the time stamp,
		/// count and channel reads that follow.
		/// </summary>
		public MissionData DownloadData(IProgress<double> ProgressReport = null)
		{
			MissionDescriptor mission = GetMissionInformation();
			m_Container.loadMissionResults();
			DateTime dtMissionStart = GetTimeStampOfFirstSample();
			int nNumberOfSamples = GetDeviceSamplesCounter();

			MissionLogs Logs = new MissionLogs();
			GetTemperatureData(Logs, ProgressReport);
			GetHumidityData(Logs, ProgressReport);
			return new MissionData(m_lDevice, dtMissionStart, nNumberOfSamples,
				mission, Logs, DateTimeOffset.Now);
		}

		private DateTime GetTimeStampOfFirstSample()
		{
			CacheState();
			// A positive stamp is milliseconds since the Unix epoch and becomes a UTC DateTime;
			// zero or less returns MinValue.
			long lFirstSampleTimeStamp = m_Container.getMissionTimeStamp(0);
			if (lFirstSampleTimeStamp > 0)
			{
				return DateTime.SpecifyKind(
					DateTimeOffset.FromUnixTimeMilliseconds(lFirstSampleTimeStamp).DateTime,
					DateTimeKind.Utc);
			}
			return DateTime.MinValue;
		}

		private int GetDeviceSamplesCounter()
		{
			CacheState();
			return m_Container.getDeviceSampleCount(m_abyDeviceState);
		}

		private TimeSpan GetMissionStartDelay()
		{
			return TimeSpan.FromMinutes(m_Container.getMissionStartDelay());
		}

		private void GetTemperatureData(MissionLogs Logs, IProgress<double> ProgressReporter)
		{
			CacheState();
			if (ProgressReporter != null)
				ProgressReporter.Report(0);
			// A disabled channel adds no log, but progress still goes from 0 to 100.
			if (m_Container.getMissionChannelEnable(0, m_abyDeviceState))
			{
				var nSamples = m_Container.getMissionSampleCount(0);
				double[] adTemperatures = new double[nSamples];
				for (var i = 0; i < nSamples; i++)
				{
					adTemperatures[i] = m_Container.getMissionSample(0, i);
					// Progress is reported every 128 samples: with 1000 samples it is reported at
					// i = 0, 128, …, 896, that is 0% to 89.6%, and then 100 after the loop.
					if (ProgressReporter != null && (i % 128) ==0)
						ProgressReporter.Report(((double)i / nSamples) * 100);
				}

				// The first sample time stays MinValue when the channel has no samples.
				DateTime dt = DateTime.MinValue;
				if (adTemperatures.Length != 0)
				{
					dt = DateTimeOffset.FromUnixTimeMilliseconds(m_Container.getMissionTimeStamp(0)).DateTime;
					dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
				}
				TimeSpan tsSamplePeriod = TimeSpan.FromSeconds(m_Container.getMissionSampleRate(0));
				ChannelLog channelLog = new ChannelLog(ChannelType.Temperature, ChannelUnits.DegreesCelsius,
					dt, tsSamplePeriod, adTemperatures);
				Logs.Add(channelLog);
			}
			if (ProgressReporter != null)
				ProgressReporter.Report(100);
		}

		private void GetHumidityData(MissionLogs logs, IProgress<double> ProgressReporter)
		{
			GetChannelData(1, ChannelType.Humidity, ChannelUnits.Percent, logs, ProgressReporter);
		}

		/// <summary>
		/// Same steps as the temperature method, for any channel, type and unit; humidity is read
		/// from channel 1 and stored as Percent.
		/// </summary>
		private void GetChannelData(int nChannel, ChannelType ct, ChannelUnits cu, 
			MissionLogs Logs, 
			IProgress<double> ProgressReporter)
		{
			CacheState();
			if (ProgressReporter != null)
				ProgressReporter.Report(0);
			if (m_Container.getMissionChannelEnable(nChannel, m_abyDeviceState))
			{
				var nSamples = m_Container.getMissionSampleCount(nChannel);
				double[] adMeasurements = new double[nSamples];
				for (var i = 0; i < nSamples; i++)
				{
					adMeasurements[i] = m_Container.getMissionSample(nChannel, i);
					if (ProgressReporter != null && (i % 128) == 0)
						ProgressReporter.Report(((double)i / nSamples) * 100);
				}

				DateTime dt = DateTime.MinValue;
				if (adMeasurements.Length != 0)
				{
					dt = DateTimeOffset.FromUnixTimeMilliseconds(m_Container.getMissionTimeStamp(nChannel)).DateTime;
					dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
				}
				TimeSpan tsSamplePeriod = TimeSpan.FromSeconds(m_Container.getMissionSampleRate(nChannel));
				ChannelLog channelLog = new ChannelLog(ct, cu,
					dt, tsSamplePeriod, adMeasurements);
				Logs.Add(channelLog);
			}
			if (ProgressReporter != null)
				ProgressReporter.Report(100);
		}
	}
}
