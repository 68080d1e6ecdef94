// Stand-in for the 1-Wire API's OneWireContainer41: a simulated DS1922 temperature logger, or a
// DS1923 with humidity as a second channel when its bus file entry has humidity readings.
using System;
using System.Linq;
using OneWire.Exceptions;

namespace OneWire.Container
{
    public class OneWireContainer41 : LoggerContainer
    {
        private static readonly double[] s_adResolutions = { 0.5, 0.0625 };

        /// <summary>The mission as loadMissionResults found it.</summary>
        private SimulatedMission m_Results;
        private int m_nResultsCount;
        private int m_nResultsLogged;
        private double[][] m_aadResults;

        public OneWireContainer41() : base("User Data Memory")
        {
        }

        public override string getName()
        {
            return Button(false).HasHumidity ? "DS1923" : "DS1922";
        }

        public void stopMission()
        {
            Button().StopMission();
        }

        public void setMissionAlarmEnable(int nChannel, int nAlarmType, bool bEnable)
        {
            Button().SetAlarmEnable(nChannel, nAlarmType, bEnable);
        }

        public double[] getMissionResolutions(int nChannel)
        {
            return (double[])s_adResolutions.Clone();
        }

        public void setMissionResolution(int nChannel, double dResolution)
        {
            if (!s_adResolutions.Contains(dResolution))
                throw new OneWireException("Resolution not supported: " + dResolution);
            Button().SetResolution(nChannel, dResolution);
        }

        public int getNumberMissionChannels()
        {
            return Button(false).HasHumidity ? 2 : 1;
        }

        /// <summary>
        /// Starts a mission now. With bSyncClock the device clock is set to the time now.
        /// </summary>
        public void startNewMission(int nSampleRateSeconds, int nStartDelayMinutes, bool bRollover, bool bSyncClock,
            bool[] abChannelEnables)
        {
            if (nSampleRateSeconds < 1)
                throw new OneWireException("Sample rate must be at least 1 second");
            SimulatedButton Simulated = Button();
            if (bSyncClock)
                Simulated.SetClockNow();
            Simulated.StartMission(TimeSpan.FromSeconds(nSampleRateSeconds), nStartDelayMinutes, bRollover, abChannelEnables);
        }

        /// <summary>
        /// Reads the mission and its log from the device; the mission getters answer from what
        /// this read.
        /// </summary>
        public void loadMissionResults()
        {
            SimulatedButton Simulated = Button();
            SimulatedMission Mission = Simulated.Mission;
            int nCount = Mission == null ? 0 : Mission.SampleCount(DateTime.UtcNow, Simulated.LogSize);
            int nLogged = Math.Min(nCount, Simulated.LogSize);
            m_aadResults = new double[2][];
            for (int nChannel = 0; nChannel < 2; nChannel++)
            {
                m_aadResults[nChannel] = new double[nLogged];
                for (int i = 0; i < nLogged; i++)
                    m_aadResults[nChannel][i] = Simulated.GetSample(nChannel, nCount - nLogged + i);
            }
            m_nResultsCount = nCount;
            m_nResultsLogged = nLogged;
            m_Results = Mission ?? new SimulatedMission();
        }

        private SimulatedMission Results
        {
            get
            {
                if (m_aadResults == null)
                    throw new OneWireException("Mission results have not been loaded");
                return m_Results;
            }
        }

        public bool isMissionRolloverEnabled()
        {
            return Results.Rollover;
        }

        /// <summary>Start delay of the mission in minutes.</summary>
        public int getMissionStartDelay()
        {
            return Results.StartDelayMinutes;
        }

        /// <summary>
        /// Time of the oldest sample in the log, milliseconds since 1970 UTC; 0 without a mission.
        /// </summary>
        public long getMissionTimeStamp(int nChannel)
        {
            SimulatedMission Mission = Results;
            if (Mission.SamplePeriod <= TimeSpan.Zero)
                return 0;
            int nLost = m_nResultsCount - m_nResultsLogged;
            return SimulatedButton.ToMilliseconds(Mission.FirstSampleUtc + new TimeSpan(Mission.SamplePeriod.Ticks * nLost));
        }

        public int getMissionSampleCount(int nChannel)
        {
            return Results.Channels[nChannel] ? m_nResultsLogged : 0;
        }

        public double getMissionSample(int nChannel, int nSample)
        {
            if (!Results.Channels[nChannel] || nSample < 0 || nSample >= m_nResultsLogged)
                throw new OneWireException("No such sample");
            return m_aadResults[nChannel][nSample];
        }

        /// <summary>Sample rate in seconds.</summary>
        public int getMissionSampleRate(int nChannel)
        {
            return (int)Results.SamplePeriod.TotalSeconds;
        }

        public int getDeviceSampleCount(byte[] abyState)
        {
            return (int)SimulatedButton.GetNumber(abyState, 23, 3);
        }

        public bool getMissionChannelEnable(int nChannel, byte[] abyState)
        {
            return (abyState[16] & (1 << nChannel)) != 0;
        }
    }
}
