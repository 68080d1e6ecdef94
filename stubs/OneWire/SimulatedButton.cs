// Stand-in for the 1-Wire API: the simulated insides of one iButton. Each bus file address keeps
// one of these for as long as the process runs, so what a mission writes is what a later read or
// download returns. It starts from the button's element in the bus file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OneWire.Adapter;
using OneWire.Exceptions;

namespace OneWire.Container
{
    /// <summary>
    /// A mission: the first sample is taken when the start delay has run out, then one sample
    /// each sample period of real time until the mission is stopped.
    /// </summary>
    internal class SimulatedMission
    {
        public DateTime EnabledUtc;
        public int StartDelayMinutes;
        public TimeSpan SamplePeriod;
        public DateTime? StoppedUtc;
        public bool Rollover;
        public bool[] Channels = new bool[2];
        public double[] Resolutions = new double[2];

        public DateTime FirstSampleUtc { get { return EnabledUtc.AddMinutes(StartDelayMinutes); } }

        /// <summary>
        /// Samples taken up to utcNow. Without rollover the count stops when the log is full.
        /// </summary>
        public int SampleCount(DateTime utcNow, int nLogSize)
        {
            DateTime utcEnd = StoppedUtc ?? utcNow;
            if (utcEnd < FirstSampleUtc || SamplePeriod <= TimeSpan.Zero)
                return 0;
            int nCount = (int)((utcEnd - FirstSampleUtc).Ticks / SamplePeriod.Ticks) + 1;
            return Rollover ? nCount : Math.Min(nCount, nLogSize);
        }
    }

    internal class SimulatedButton
    {
        /// <summary>Size of the register image that readDevice returns.</summary>
        public const int RegisterImageSize = 32;
        /// <summary>Register address of byte 0 of the register image.</summary>
        public const int RegisterBase = 0x200;
        public const int UserMemorySize = 512;
        public const int PageLength = 32;
        /// <summary>Bit of register 0x20E (526) that enables rollover.</summary>
        public const byte RolloverBit = 0x08;

        private static readonly Dictionary<string, SimulatedButton> s_Buttons = new Dictionary<string, SimulatedButton>();
        private static readonly DateTime s_dtEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly object m_oLock = new object();
        private readonly double[][] m_aadReadings;
        private readonly byte[] m_abyUserMemory = new byte[UserMemorySize];
        private long m_lClock;
        private DateTime m_utcClockSet;
        private bool m_bClockRunning = true;
        private int m_nProgrammedStartDelay;
        private bool m_bRollover;
        private SimulatedMission m_Mission;
        private int m_nEarlierSamples;
        private readonly double[] m_adResolutions = { 0.5, 0.5 };
        private readonly bool[,] m_abAlarms = new bool[2, 2];

        private SimulatedButton(BusButton Entry)
        {
            Family = Entry.Family;
            HasHumidity = Entry.Humidities.Length > 0;
            LogSize = Family == 0x21 ? 2048 : 8192;
            m_aadReadings = new[] { Entry.Temperatures, Entry.Humidities };
            m_lClock = ToMilliseconds(DateTime.UtcNow);
            m_utcClockSet = DateTime.UtcNow;

            byte[] abyText = Encoding.UTF8.GetBytes(Entry.Memory);
            Array.Copy(abyText, m_abyUserMemory, Math.Min(abyText.Length, UserMemorySize));

            // The file's mission has ended with exactly the readings the file lists.
            int nReadings = Entry.Temperatures.Length;
            if (Entry.MissionStartUtc.HasValue && nReadings > 0)
            {
                m_Mission = new SimulatedMission
                {
                    EnabledUtc = Entry.MissionStartUtc.Value,
                    SamplePeriod = Entry.SamplePeriod,
                    StoppedUtc = Entry.MissionStartUtc.Value + new TimeSpan(Entry.SamplePeriod.Ticks * (nReadings - 1)),
                };
                m_Mission.Channels[0] = true;
                m_Mission.Channels[1] = HasHumidity;
            }
        }

        public int Family { get; }
        public bool HasHumidity { get; }
        /// <summary>Samples the data log holds per channel.</summary>
        public int LogSize { get; }

        /// <summary>
        /// The state of a button that is on the bus now; OneWireIOException when it is not. With
        /// bMustBePresent false, a button already known is returned without searching the bus.
        /// </summary>
        public static SimulatedButton Find(DSPortAdapter Adapter, long lAddress, bool bMustBePresent = true)
        {
            if (Adapter == null)
                throw new OneWireException("The container has not been set up with an adapter");
            string strKey = Adapter.BusFile + "|" + lAddress.ToString("X16");
            SimulatedButton Button;
            lock (s_Buttons)
                s_Buttons.TryGetValue(strKey, out Button);
            if (Button != null && !bMustBePresent)
                return Button;

            BusButton Entry = Adapter.ReadBus().FirstOrDefault(x => x.Address == lAddress);
            if (Entry == null)
                throw new OneWireIOException(string.Format("Device {0:X16} is not on the 1-Wire bus", lAddress));
            lock (s_Buttons)
            {
                if (!s_Buttons.TryGetValue(strKey, out Button))
                {
                    Button = new SimulatedButton(Entry);
                    s_Buttons[strKey] = Button;
                }
            }
            return Button;
        }

        public static long ToMilliseconds(DateTime utc)
        {
            return (long)(utc - s_dtEpoch).TotalMilliseconds;
        }

        public static DateTime FromMilliseconds(long lMilliseconds)
        {
            return s_dtEpoch.AddMilliseconds(lMilliseconds);
        }

        #region Register image
        // Byte  0-5   clock, milliseconds since 1970 UTC, little-endian
        // Byte  6     bit 0 set while the clock runs
        // Byte  7-12  mission time stamp (time of the first sample), milliseconds since 1970 UTC
        // Byte  13    sample rate in whole minutes
        // Byte  14    flags (register 526): RolloverBit
        // Byte  16    mission channel enables, bit n for channel n
        // Byte  18-19 start delay in minutes, little-endian; while a mission waits to start, the
        //             minutes still to wait
        // Byte  20-22 mission sample count
        // Byte  23-25 device sample count (all missions)

        public byte[] ReadRegisters()
        {
            lock (m_oLock)
            {
                DateTime utcNow = DateTime.UtcNow;
                byte[] aby = new byte[RegisterImageSize];
                PutNumber(aby, 0, 6, GetClock(utcNow));
                aby[6] = (byte)(m_bClockRunning ? 1 : 0);
                aby[14] = (byte)(m_bRollover ? RolloverBit : 0);
                int nDelay = m_nProgrammedStartDelay;
                int nCount = 0;
                if (m_Mission != null)
                {
                    nCount = m_Mission.SampleCount(utcNow, LogSize);
                    PutNumber(aby, 7, 6, ToMilliseconds(m_Mission.FirstSampleUtc));
                    aby[13] = (byte)Math.Min(255, (int)m_Mission.SamplePeriod.TotalMinutes);
                    aby[16] = (byte)((m_Mission.Channels[0] ? 1 : 0) | (m_Mission.Channels[1] ? 2 : 0));
                    if (m_Mission.StoppedUtc == null)
                        nDelay = Math.Max(0, m_Mission.StartDelayMinutes - (int)(utcNow - m_Mission.EnabledUtc).TotalMinutes);
                }
                PutNumber(aby, 18, 2, nDelay);
                PutNumber(aby, 20, 3, nCount);
                PutNumber(aby, 23, 3, m_nEarlierSamples + nCount);
                return aby;
            }
        }

        /// <summary>
        /// Writes the clock, the clock run bit, the rollover flag and the start delay back.
        /// </summary>
        public void WriteRegisters(byte[] aby)
        {
            lock (m_oLock)
            {
                m_lClock = GetNumber(aby, 0, 6);
                m_utcClockSet = DateTime.UtcNow;
                m_bClockRunning = (aby[6] & 1) != 0;
                m_bRollover = (aby[14] & RolloverBit) != 0;
                m_nProgrammedStartDelay = (int)GetNumber(aby, 18, 2);
            }
        }

        public static void PutNumber(byte[] aby, int nOffset, int nLength, long lValue)
        {
            for (int i = 0; i < nLength; i++)
                aby[nOffset + i] = (byte)(lValue >> (8 * i));
        }

        public static long GetNumber(byte[] aby, int nOffset, int nLength)
        {
            long lValue = 0;
            for (int i = nLength - 1; i >= 0; i--)
                lValue = (lValue << 8) | aby[nOffset + i];
            return lValue;
        }

        private long GetClock(DateTime utcNow)
        {
            return m_bClockRunning ? m_lClock + (long)(utcNow - m_utcClockSet).TotalMilliseconds : m_lClock;
        }
        #endregion

        #region Missions
        /// <summary>
        /// Ends the running mission; the samples it has taken stay in the log.
        /// </summary>
        public void StopMission()
        {
            lock (m_oLock)
            {
                if (m_Mission != null && m_Mission.StoppedUtc == null)
                    m_Mission.StoppedUtc = DateTime.UtcNow;
                m_nProgrammedStartDelay = 0;
            }
        }

        /// <summary>
        /// Erases the data log. The device sample count keeps the erased samples.
        /// </summary>
        public void ClearLog()
        {
            lock (m_oLock)
            {
                StopMission();
                if (m_Mission != null)
                    m_nEarlierSamples += m_Mission.SampleCount(DateTime.UtcNow, LogSize);
                m_Mission = null;
            }
        }

        /// <summary>
        /// Starts a new mission now. A null delay uses the one written to the registers.
        /// </summary>
        public void StartMission(TimeSpan tsSamplePeriod, int? nStartDelayMinutes, bool? bRollover, bool[] abChannels)
        {
            lock (m_oLock)
            {
                int nStartDelay = nStartDelayMinutes ?? m_nProgrammedStartDelay;
                ClearLog();
                if (bRollover.HasValue)
                    m_bRollover = bRollover.Value;
                m_bClockRunning = true;
                m_Mission = new SimulatedMission
                {
                    EnabledUtc = DateTime.UtcNow,
                    StartDelayMinutes = nStartDelay,
                    SamplePeriod = tsSamplePeriod,
                    Rollover = m_bRollover,
                };
                for (int i = 0; i < abChannels.Length && i < 2; i++)
                {
                    m_Mission.Channels[i] = abChannels[i];
                    m_Mission.Resolutions[i] = m_adResolutions[i];
                }
                m_nProgrammedStartDelay = m_Mission.StartDelayMinutes;
            }
        }

        /// <summary>Clock time now, with the clock run bit, for a mission start that syncs it.</summary>
        public void SetClockNow()
        {
            lock (m_oLock)
            {
                m_lClock = ToMilliseconds(DateTime.UtcNow);
                m_utcClockSet = DateTime.UtcNow;
                m_bClockRunning = true;
            }
        }

        public void SetResolution(int nChannel, double dResolution)
        {
            lock (m_oLock)
                m_adResolutions[nChannel] = dResolution;
        }

        public void SetAlarmEnable(int nChannel, int nAlarmType, bool bEnable)
        {
            lock (m_oLock)
                m_abAlarms[nChannel, nAlarmType] = bEnable;
        }

        /// <summary>
        /// The mission as it stands now (null when the log is empty).
        /// </summary>
        public SimulatedMission Mission
        {
            get
            {
                lock (m_oLock)
                    return m_Mission;
            }
        }

        /// <summary>
        /// Sample n of a channel takes the button's readings in turn, rounded to the mission's
        /// resolution.
        /// </summary>
        public double GetSample(int nChannel, int nSample)
        {
            double[] adReadings = m_aadReadings[nChannel];
            if (adReadings.Length == 0)
                return 0;
            double dValue = adReadings[nSample % adReadings.Length];
            SimulatedMission Mission = this.Mission;
            double dResolution = Mission == null ? 0 : Mission.Resolutions[nChannel];
            if (dResolution > 0)
                dValue = Math.Round(dValue / dResolution) * dResolution;
            return dValue;
        }
        #endregion

        #region User memory
        public void ReadMemory(int nAddress, byte[] abyBuffer, int nOffset, int nLength)
        {
            lock (m_oLock)
                Array.Copy(m_abyUserMemory, nAddress, abyBuffer, nOffset, nLength);
        }

        public void WriteMemory(int nAddress, byte[] abyData, int nOffset, int nLength)
        {
            if (nAddress < 0 || nAddress + nLength > UserMemorySize)
                throw new OneWireIOException("Write beyond the end of the memory bank");
            lock (m_oLock)
                Array.Copy(abyData, nOffset, m_abyUserMemory, nAddress, nLength);
        }
        #endregion
    }
}
