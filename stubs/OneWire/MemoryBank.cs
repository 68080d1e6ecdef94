// Stand-in for the 1-Wire API's memory bank interfaces, and the user memory bank of the simulated
// loggers.
using System;
using OneWire.Exceptions;

namespace OneWire.Container
{
    public interface MemoryBank
    {
        string getBankDescription();

        bool isGeneralPurposeMemory();

        bool isNonVolatile();

        bool isReadWrite();

        int getSize();

        void write(int nStartAddress, byte[] abyData, int nOffset, int nLength);
    }

    public interface MemoryBankNV : MemoryBank
    {
        int getNumberPages();

        int getPageLength();
    }

    public interface MemoryBankNVCRC : MemoryBankNV
    {
        /// <summary>
        /// Reads one page into abyBuffer at nOffset. bReadContinue is part of the call; the
        /// simulated bank reads each page on its own either way.
        /// </summary>
        void readPageCRC(int nPage, bool bReadContinue, byte[] abyBuffer, int nOffset);
    }

    /// <summary>
    /// The general-purpose memory of a simulated logger, kept in its SimulatedButton.
    /// </summary>
    internal class UserMemoryBank : MemoryBankNVCRC
    {
        private readonly OneWireContainer m_Container;
        private readonly string m_strDescription;

        public UserMemoryBank(OneWireContainer Container, string strDescription)
        {
            m_Container = Container;
            m_strDescription = strDescription;
        }

        public string getBankDescription() { return m_strDescription; }

        public bool isGeneralPurposeMemory() { return true; }

        public bool isNonVolatile() { return true; }

        public bool isReadWrite() { return true; }

        public int getSize() { return SimulatedButton.UserMemorySize; }

        public int getNumberPages() { return SimulatedButton.UserMemorySize / SimulatedButton.PageLength; }

        public int getPageLength() { return SimulatedButton.PageLength; }

        public void write(int nStartAddress, byte[] abyData, int nOffset, int nLength)
        {
            m_Container.Button().WriteMemory(nStartAddress, abyData, nOffset, nLength);
        }

        public void readPageCRC(int nPage, bool bReadContinue, byte[] abyBuffer, int nOffset)
        {
            if (nPage < 0 || nPage >= getNumberPages())
                throw new OneWireIOException("No such page " + nPage);
            m_Container.Button().ReadMemory(nPage * SimulatedButton.PageLength, abyBuffer, nOffset, SimulatedButton.PageLength);
        }
    }
}
