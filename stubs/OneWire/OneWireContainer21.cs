// Stand-in for the 1-Wire API's OneWireContainer21: a simulated DS1921 temperature logger
// (family code 21). It logs one temperature byte per sample, decoded as raw / 2 - 40 °C.
using System;
using OneWire.Exceptions;

namespace OneWire.Container
{
    public class OneWireContainer21 : LoggerContainer
    {
        /// <summary>Samples read from the log between two progress reports.</summary>
        private const int c_nProgressStep = 32;

        public OneWireContainer21() : base("Main Memory")
        {
        }

        public override string getName()
        {
            return "DS1921";
        }

        public void disableMission()
        {
            Button().StopMission();
        }

        /// <summary>
        /// Starts a mission with the start delay and rollover flag written to the registers.
        /// </summary>
        public void enableMission(int nSampleRateMinutes)
        {
            if (nSampleRateMinutes < 1 || nSampleRateMinutes > 255)
                throw new OneWireException("Sample rate must be 1 to 255 minutes");
            Button().StartMission(TimeSpan.FromMinutes(nSampleRateMinutes), null, null, new[] { true });
        }

        /// <summary>Start delay in minutes, bytes 18-19 of the image, little-endian.</summary>
        public void setMissionStartDelay(int nDelayMinutes, byte[] abyState)
        {
            SimulatedButton.PutNumber(abyState, 18, 2, nDelayMinutes);
        }

        public void setFlag(int nRegister, byte byBitMask, bool bValue, byte[] abyState)
        {
            int i = nRegister - SimulatedButton.RegisterBase;
            abyState[i] = (byte)(bValue ? abyState[i] | byBitMask : abyState[i] & ~byBitMask);
        }

        public bool getFlag(int nRegister, byte byBitMask, byte[] abyState)
        {
            return (abyState[nRegister - SimulatedButton.RegisterBase] & byBitMask) != 0;
        }

        public int getDeviceSamplesCounter(byte[] abyState)
        {
            return (int)SimulatedButton.GetNumber(abyState, 23, 3);
        }

        /// <summary>Sample rate in minutes.</summary>
        public int getSampleRate(byte[] abyState)
        {
            return abyState[13];
        }

        public ButtonTimeStamp getMissionTimeStamp(byte[] abyState)
        {
            return new ButtonTimeStamp(SimulatedButton.FromMilliseconds(SimulatedButton.GetNumber(abyState, 7, 6)));
        }

        /// <summary>
        /// Milliseconds from the mission time stamp to the oldest sample in the log; more than 0
        /// only when a rolled-over log has lost its first samples.
        /// </summary>
        public long getFirstLogOffset(byte[] abyState)
        {
            long lLost = Math.Max(0, SimulatedButton.GetNumber(abyState, 20, 3) - 2048);
            return lLost * abyState[13] * 60000L;
        }

        /// <summary>
        /// Reads the log of the mission the image describes, oldest sample first, and reports the
        /// progress in percent.
        /// </summary>
        public byte[] getTemperatureLog(byte[] abyState, IProgress<double> Progress)
        {
            SimulatedButton Simulated = Button();
            int nCount = (int)SimulatedButton.GetNumber(abyState, 20, 3);
            int nLogged = Math.Min(nCount, Simulated.LogSize);
            byte[] abyLog = new byte[nLogged];
            for (int i = 0; i < nLogged; i++)
            {
                if (Progress != null && i % c_nProgressStep == 0)
                    Progress.Report(100.0 * i / nLogged);
                double dCelsius = Simulated.GetSample(0, nCount - nLogged + i);
                abyLog[i] = (byte)Math.Max(0, Math.Min(255, Math.Round((dCelsius + 40) * 2)));
            }
            if (Progress != null)
                Progress.Report(100);
            return abyLog;
        }

        public double decodeTemperature(byte byRaw)
        {
            return byRaw / 2.0 - 40;
        }
    }
}
