// Stand-in for the 1-Wire API's OneWireContainer: a device on the simulated bus. A family that
// the stand-in does not simulate gets this generic container.
using System;
using System.Collections.Generic;
using OneWire.Adapter;

namespace OneWire.Container
{
    public class OneWireContainer
    {
        private DSPortAdapter m_Adapter;
        private long m_lAddress;
        private int m_nSpeed = DSPortAdapter.SPEED_REGULAR;

        public void setupContainer(DSPortAdapter Adapter, long lAddress)
        {
            m_Adapter = Adapter;
            m_lAddress = lAddress;
        }

        public DSPortAdapter getAdapter()
        {
            return m_Adapter;
        }

        public long getAddressAsLong()
        {
            return m_lAddress;
        }

        public virtual string getName()
        {
            return string.Format("Family {0:X2} device", m_lAddress & 0xFF);
        }

        public virtual int getMaxSpeed()
        {
            return DSPortAdapter.SPEED_REGULAR;
        }

        /// <summary>
        /// A speed above the device's maximum falls back to the maximum when bFallBack is set.
        /// </summary>
        public void setSpeed(int nSpeed, bool bFallBack)
        {
            if (nSpeed > getMaxSpeed() && !bFallBack)
                throw new OneWire.Exceptions.OneWireException("The device does not support this speed");
            m_nSpeed = Math.Min(nSpeed, getMaxSpeed());
        }

        /// <summary>
        /// Reads the device's register image (layout in SimulatedButton).
        /// </summary>
        public byte[] readDevice()
        {
            return Button().ReadRegisters();
        }

        public virtual IEnumerable<MemoryBank> getMemoryBanks()
        {
            return new MemoryBank[0];
        }

        /// <summary>
        /// The simulated device; OneWireIOException when it is no longer on the bus.
        /// </summary>
        internal SimulatedButton Button(bool bMustBePresent = true)
        {
            return SimulatedButton.Find(m_Adapter, m_lAddress, bMustBePresent);
        }
    }
}
