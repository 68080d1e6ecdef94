/*
 * Tests the trial counter in ResourceManager, which keeps a 20-byte scrambled record under a
 * registry key of its own. The record holds first-use ticks at offset 0, last-use ticks at offset
 * 8 and a use count at offset 16. The tests read and write that record directly through Scramble,
 * ReadRecord and WriteRecord, both to check the layout and to plant counts. Dispose deletes the
 * key, so no record carries over into another test.
 */
using System;
using Microsoft.Win32;
using Xunit;
using ZENVAREL.Resources;
using ZENVAREL.Services;

namespace RapidButton.Tests.Zenvarel
{
    /// <summary>
    /// The trial counter keeps its record in HKCU\Software\BLS\{key}\pack. Mono keeps HKCU under
    /// $HOME/.mono/registry and reads HOME once per process, so the test run gives the test host a
    /// temporary HOME; each test also uses its own key and removes it.
    /// </summary>
    public class TrialTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance keeps the tests from reading each other's record.
        /// </summary>
        private readonly string m_strKey = "{" + Guid.NewGuid() + "}";

        public void Dispose()
        {
            // With false, no error is raised if the key was never created.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\BLS\" + m_strKey, false);
        }

        [Fact]
        public void TenUsesCountDownToExpiredAndSurviveANewInstance()
        {
            // The same constructor arguments are used in every test; with them, a new record
            // starts with 10 uses remaining.
            var rm = new ResourceManager(m_strKey, 153, 10);

            Assert.Equal(TrialState.TrialActive, rm.GetResourceInfo().State);
            // Reading the info creates the record without using up a use.
            Assert.Equal(10, rm.GetResourceInfo().Remaining);

            // Consume returns the count left after the use, so 10 goes to 9, and five calls leave
            // 5.
            for (int n = 9; n >= 5; --n)
                Assert.Equal(n, rm.Consume());

            // A new instance reads the stored count, so it also sees 5 remaining.
            var rmLater = new ResourceManager(m_strKey, 153, 10);
            Assert.Equal(5, rmLater.GetResourceInfo().Remaining);

            for (int n = 4; n >= 1; --n)
                Assert.Equal(n, rmLater.Consume());
            Assert.Equal(TrialState.TrialActive, rmLater.GetResourceInfo().State);

            // The tenth use leaves 0, and from then on the state is expired.
            Assert.Equal(0, rmLater.Consume());
            Assert.Equal(TrialState.TrialExpired, new ResourceManager(m_strKey, 153, 10).GetResourceInfo().State);
            // Further uses still count, and the trial stays expired.
            Assert.Equal(0, rm.Consume());
            // Five uses through rm, five through rmLater and this last one make 11, so the stored
            // count keeps rising past the limit.
            Assert.Equal(11, BitConverter.ToInt32(ReadRecord(), 16));
        }

        [Fact]
        public void RecordKeepsItsLayoutAndScrambling()
        {
            DateTimeOffset dtoBefore = DateTimeOffset.UtcNow;
            var rm = new ResourceManager(m_strKey, 153, 10);
            // This first read writes the record, with the first-use time set to now.
            rm.GetResourceInfo();
            long ticksFirst = BitConverter.ToInt64(ReadRecord(), 0);
            // The pause lets the last-use time differ from the first-use time.
            System.Threading.Thread.Sleep(20);
            rm.Consume();
            rm.Consume();

            byte[] abyRecord = ReadRecord();
            Assert.Equal(20, abyRecord.Length);
            // Later uses leave the first-use time unchanged.
            Assert.Equal(ticksFirst, BitConverter.ToInt64(abyRecord, 0));
            Assert.True(ticksFirst >= dtoBefore.UtcTicks);
            Assert.True(BitConverter.ToInt64(abyRecord, 8) > ticksFirst);
            Assert.True(BitConverter.ToInt64(abyRecord, 8) <= DateTimeOffset.UtcNow.UtcTicks);
            // Only the two Consume calls are counted; GetResourceInfo does not add to the count.
            Assert.Equal(2, BitConverter.ToInt32(abyRecord, 16));
        }

        /// <summary>
        /// Remaining is 10 minus the stored count, so 3 gives 7; a count of 10 leaves nothing, and
        /// a negative count is also treated as expired.
        /// </summary>
        [Theory]
        [InlineData(-1, TrialState.TrialExpired, 0)]
        [InlineData(3, TrialState.TrialActive, 7)]
        [InlineData(10, TrialState.TrialExpired, 0)]
        public void StoredCountDecidesTheState(int nCount, TrialState expected, int nRemaining)
        {
            // A hand-built record with both times set to now, so only the count differs between
            // rows.
            byte[] abyRecord = new byte[20];
            BitConverter.GetBytes(DateTimeOffset.UtcNow.UtcTicks).CopyTo(abyRecord, 0);
            BitConverter.GetBytes(DateTimeOffset.UtcNow.UtcTicks).CopyTo(abyRecord, 8);
            BitConverter.GetBytes(nCount).CopyTo(abyRecord, 16);
            WriteRecord(abyRecord);

            IResourceInfo info = new ResourceManager(m_strKey, 153, 10).GetResourceInfo();

            Assert.Equal(expected, info.State);
            Assert.Equal(nRemaining, info.Remaining);
        }

        /// <summary>
        /// Each byte is stored XORed with a key byte that starts at 0x35 and grows by 0x4f.
        /// </summary>
        private static void Scramble(byte[] abyData)
        {
            byte by = 0x35;
            // The key byte wraps modulo 256 as it grows, and since XOR undoes itself, the same
            // routine both scrambles and unscrambles.
            for (int n = 0; n < abyData.Length; ++n, by += 0x4f)
                abyData[n] ^= by;
        }

        private byte[] ReadRecord()
        {
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\BLS\" + m_strKey))
            {
                byte[] abyData = (byte[])rk.GetValue("pack");
                // Applying the XOR again turns the stored bytes back into the plain record.
                Scramble(abyData);
                return abyData;
            }
        }

        private void WriteRecord(byte[] abyPlain)
        {
            // The array is scrambled in place, so the caller's buffer is changed as well.
            Scramble(abyPlain);
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\BLS\" + m_strKey))
            {
                rk.SetValue("pack", abyPlain, RegistryValueKind.Binary);
            }
        }
    }
}
