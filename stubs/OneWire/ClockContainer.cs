// Stand-in for the 1-Wire API's ClockContainer interface, and the clock and register code that
// the two simulated loggers (families 21 and 41) share.
using System;
using System.Collections.Generic;
using OneWire.Adapter;

namespace OneWire.Container
{
    public interface ClockContainer
    {
        bool isClockRunning(byte[] abyState);

        long getClock(byte[] abyState);

        bool canDisableClock();

        void setClockRunEnable(bool bRunEnable, byte[] abyState);

        void setClock(long lTime, byte[] abyState);
    }

    /// <summary>
    /// A simulated logging button: a clock, a register image, a user memory bank and a data log.
    /// Clock times are milliseconds since 1970 UTC.
    /// </summary>
    public abstract class LoggerContainer : OneWireContainer, ClockContainer
    {
        private readonly string m_strUserMemoryName;

        internal LoggerContainer(string strUserMemoryName)
        {
            m_strUserMemoryName = strUserMemoryName;
        }

        public override int getMaxSpeed()
        {
            return DSPortAdapter.SPEED_OVERDRIVE;
        }

        public override IEnumerable<MemoryBank> getMemoryBanks()
        {
            return new MemoryBank[] { new UserMemoryBank(this, m_strUserMemoryName) };
        }

        public bool isClockRunning(byte[] abyState)
        {
            return (abyState[6] & 1) != 0;
        }

        public long getClock(byte[] abyState)
        {
            return SimulatedButton.GetNumber(abyState, 0, 6);
        }

        public bool canDisableClock()
        {
            return true;
        }

        public void setClockRunEnable(bool bRunEnable, byte[] abyState)
        {
            abyState[6] = (byte)(bRunEnable ? 1 : 0);
        }

        public void setClock(long lTime, byte[] abyState)
        {
            SimulatedButton.PutNumber(abyState, 0, 6, lTime);
        }

        /// <summary>
        /// Writes the clock, the clock run bit, the flags and the start delay of the image.
        /// </summary>
        public void writeDevice(byte[] abyState)
        {
            Button().WriteRegisters(abyState);
        }

        /// <summary>
        /// Erases the data log.
        /// </summary>
        public void clearMemory()
        {
            Button().ClearLog();
        }
    }
}
