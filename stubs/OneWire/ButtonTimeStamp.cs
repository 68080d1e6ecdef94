// Stand-in for the 1-Wire API's time stamp of a DS1921 mission.
using System;

namespace OneWire.Container
{
    public class ButtonTimeStamp
    {
        private readonly System.DateTime m_utcTime;

        internal ButtonTimeStamp(System.DateTime utcTime)
        {
            m_utcTime = utcTime;
        }

        /// <summary>The time as UTC.</summary>
        public System.DateTime DateTime()
        {
            return m_utcTime;
        }
    }
}
