/*
 * Immutable request for one device mission: the device address, the start time, the sampling
 * interval and the descriptor to store. The constructor rejects a null descriptor and any rate
 * outside 1 to 255 minutes, so the device Start methods can rely on both.
 */
using System;
using OneWire.Container;

namespace ButtonInterface
{
	public class MissionConfiguration
	{
		public MissionConfiguration(long lAddress, DateTime dtStart, TimeSpan tsSamplingRate, MissionDescriptor mi)
		{
			if (mi == null)
				throw new ArgumentNullException("mi");
			// Checked on total minutes, so 30 seconds is rejected while 90 seconds (1.5 minutes)
			// passes.
			if (tsSamplingRate.TotalMinutes < 1.0 || tsSamplingRate.TotalMinutes > 255.0)
				throw new ArgumentOutOfRangeException("tsSamplingRate", "Sample rate must be between 1 and 255 minutes");

			Address = lAddress;
			Description = mi;
			MissionStartTime = dtStart;
			SampleRate = tsSamplingRate;
		}

		#region Properties
		public long Address { get; }

		public MissionDescriptor Description { get; }

		public DateTime MissionStartTime { get; }

		public TimeSpan SampleRate { get; }

		#endregion

	}
}
