/*
 * Tracks how many uses a trial has had against a fixed maximum, along with UTC first-use and
 * last-use times. Both constructors and Consume end in UpdateState, so State and Remaining are
 * always recomputed from the count.
 */
using ZENVAREL.Services;
using System;

namespace ZENVAREL.Resources
{
    internal class ResourceInfo : IResourceInfo
    {
        private const string ValueName = "pack";
        private DateTimeOffset m_dtoFirstUse;
        private DateTimeOffset m_dtoLastUse;
        private readonly int m_nMax;
        private int m_nCount;

        protected TrialState m_CurrentState;
        protected int m_nRemaining;

        /// <summary>
        /// Starts a fresh trial with zero uses, and first and last use both set to now.
        /// </summary>
        internal ResourceInfo(int nMax)
        {
            m_dtoFirstUse = DateTimeOffset.UtcNow;
            m_dtoLastUse = m_dtoFirstUse;
            m_nCount = 0;
            m_nMax = nMax;

            UpdateState();
        }

        public ResourceInfo(int nCount, int nMax, DateTimeOffset dtoLastUse, DateTimeOffset dtoFirstUse)
        {
            m_nCount = nCount;
            m_nMax = nMax;
            m_dtoLastUse = dtoLastUse;
            m_dtoFirstUse = dtoFirstUse;

            UpdateState();
        }

        /// <summary>
        /// Active only while 0 &lt;= count &lt; max. With max 10, count 3 leaves 7 remaining, and
        /// count 10 gives Expired with 0. A negative count or a max of 0 also gives Expired.
        /// </summary>
        private void UpdateState()
        {
            if (m_nCount < m_nMax && m_nCount >= 0)
            {
                m_CurrentState = TrialState.TrialActive;
                m_nRemaining = m_nMax - m_nCount;
            }
            else
            {
                m_CurrentState = TrialState.TrialExpired;
                m_nRemaining = 0;
            }
        }

        internal DateTimeOffset FirstUse => m_dtoFirstUse;
        internal DateTimeOffset LastUse => m_dtoLastUse;
        internal int Used => m_nCount;

        public int Remaining => m_nRemaining;

        public TrialState State => m_CurrentState;

        /// <summary>
        /// The count is not capped, so uses are counted even after expiry; persisting the change is
        /// left to the caller.
        /// </summary>
        public int Consume()
        {
            ++m_nCount;
            m_dtoLastUse = DateTimeOffset.UtcNow;
            UpdateState();

            return m_nRemaining;
        }
    }
}
