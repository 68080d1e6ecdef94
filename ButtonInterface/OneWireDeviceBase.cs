/*
 * Common state and memory handling for device classes built on a ClockContainer. The whole device
 * state block is cached in m_abyDeviceState together with the UTC time of the read. The helpers
 * reuse that cache unless a read is forced. The mission descriptor lives in a read-write user
 * memory bank: it is written with ToRaw and read back page by page up to its zero terminator.
 */
using System;
using NLog;
using OneWire.Container;

namespace ButtonInterface
{
	internal abstract class OneWireDeviceBase
	{
		private readonly OneWireContainer m_GenericContainer;
		protected readonly long m_lDevice;
		/// <summary>
		/// Null until the first CacheState call, then shared by every helper, so one read serves
		/// several values.
		/// </summary>
		protected byte[] m_abyDeviceState;
		protected DateTime m_utcStateRead;

		protected OneWireDeviceBase(OneWireContainer Container)
		{
			if (Container == null)
				throw new ArgumentNullException("Container");
			if (!(Container is ClockContainer))
				throw new ArgumentNullException("Container", "Support for ClockContainer is required");

			m_GenericContainer = Container;
			m_lDevice = Container.getAddressAsLong();
			m_utcStateRead = DateTime.MinValue;
		}

		public string Name
		{
			get
			{
				return m_GenericContainer.getName();
			}
		}

		protected void CacheState(bool bForce = false)
		{
			if (m_abyDeviceState == null | bForce)
			{
				// The time is taken before readDevice, so clock error and start-time sums use the
				// moment the read began.
				DateTime dtStart = DateTime.UtcNow;
				m_abyDeviceState = m_GenericContainer.readDevice();
				m_utcStateRead = dtStart;
			}
		}

		protected void CheckClock()
		{
			if (((ClockContainer)this.m_GenericContainer).isClockRunning(m_abyDeviceState) == false)
				throw new MissionValidationException("Clock isn't running");
		
			// A device clock more than 10 s ahead of or behind the system clock fails here.
			if (Math.Abs(GetClockError().TotalSeconds) > 10)
				throw new MissionValidationException("Error in clock");
		}

		/// <summary>
		/// Positive when the device clock is ahead; the reference is the state read time, not the
		/// current time.
		/// </summary>
		protected TimeSpan GetClockError()
		{
			CacheState();
			return ButtonClock.ToSystemTime(((ClockContainer)m_GenericContainer).getClock(m_abyDeviceState))
				- m_utcStateRead;
		}

		/// <summary>
		/// Does nothing when the descriptor says not to write; otherwise the raw bytes go to offset
		/// 0 of the user bank.
		/// </summary>
		protected void WriteMissionInfo(MissionDescriptor MissionInformation)
		{
			if (MissionInformation.WriteMissionInfo)
			{
				MemoryBankNV userMemory = GetUserDataMemory();
				if (userMemory == null)
					throw new ButtonException("Can't get device memory. Incompatible device?");
				byte[] data = MissionInformation.ToRaw();
				userMemory.write(0, data, 0, data.Length);
			}
		}

		protected MissionDescriptor GetMissionInformation()
		{
			MemoryBankNVCRC userMemory = GetUserDataMemory();
			if (userMemory == null)
				throw new ButtonException("Can't get device memory. Incompatible device?");
			return new MissionDescriptor(ReadMemory(userMemory));
		}

		/// <summary>
		/// Picks the first bank that is CRC-checked, general-purpose, nonvolatile and read-write
		/// and whose description is one of the two names; it returns null when none matches, which
		/// callers turn into ButtonException.
		/// </summary>
		protected virtual MemoryBankNVCRC GetUserDataMemory()
		{
			foreach (MemoryBank mb in m_GenericContainer.getMemoryBanks())
			{
				MemoryBankNVCRC nvcrc = mb as MemoryBankNVCRC;
				string strBankDescription = nvcrc?.getBankDescription();
				if (nvcrc != null
					&& nvcrc.isGeneralPurposeMemory() && nvcrc.isNonVolatile() && nvcrc.isReadWrite())
				{
					if (String.Equals(strBankDescription, "Main Memory", StringComparison.Ordinal)
						|| string.Equals(strBankDescription, "User Data Memory", StringComparison.Ordinal))
					{
						return nvcrc;
					}
				}
			}
			return null;
		}

		protected static byte[] ReadMemory(MemoryBankNVCRC Memory)
		{
			int nSize = Memory.getSize();
			int nPages = Memory.getNumberPages();
			int nPageLength = Memory.getPageLength();
			int nBytesRead = 0;

			byte[] abyMissionDescriptor = new byte[nSize];

			// Pages are read in order into one buffer of the bank's full size, stopping after the
			// first page that holds a zero byte. With 32-byte pages and the terminator at byte 40,
			// pages 0 and 1 are read and the rest of the buffer stays zero.
			for (int i = 0; i < nPages && nBytesRead < nSize; i++)
			{
				Memory.readPageCRC(i, false, abyMissionDescriptor, nBytesRead);

				bool bNullFound = false;
				// Don't scan past the end of the buffer
				for (int j = 0; j < nPageLength && !bNullFound; j++)
				{
					// Only the page just read is scanned, starting at its offset nBytesRead.
					bNullFound = abyMissionDescriptor[j + nBytesRead] == 0;
				}
				if (bNullFound)
					break; // We found the end of the data;

				nBytesRead += nPageLength;
			}
			return abyMissionDescriptor;
		}
	}
}
