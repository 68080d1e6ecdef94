// Stand-in for the 1-Wire API's DeviceMonitor (namespace OneWire.Application.Monitor). It searches
// the simulated bus (the bus file) again and again until it is killed, and tells its listeners
// which buttons arrived and which departed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using OneWire.Adapter;
using OneWire.Exceptions;

namespace OneWire.Application.Monitor
{
    public class DeviceMonitor
    {
        /// <summary>Pause between two searches of the bus.</summary>
        private const int c_nSearchIntervalMilliseconds = 200;

        private readonly DSPortAdapter m_Adapter;
        private readonly List<DeviceMonitorEventListener> m_Listeners = new List<DeviceMonitorEventListener>();
        private readonly object m_oLock = new object();
        private HashSet<long> m_Known = new HashSet<long>();
        private bool m_bDoAlarmSearch;
        private bool m_bPaused;
        private bool m_bSearching;
        private bool m_bKilled;
        private bool m_bNetworkFailed;

        public DeviceMonitor(DSPortAdapter Adapter)
        {
            if (Adapter == null)
                throw new ArgumentNullException("Adapter");
            m_Adapter = Adapter;
        }

        /// <summary>
        /// An alarm search finds only alarming devices; the simulated buttons never alarm.
        /// </summary>
        public void setDoAlarmSearch(bool bDoAlarmSearch)
        {
            m_bDoAlarmSearch = bDoAlarmSearch;
        }

        public void addDeviceMonitorEventListener(DeviceMonitorEventListener Listener)
        {
            lock (m_Listeners)
                m_Listeners.Add(Listener);
        }

        /// <summary>
        /// Searches until killMonitor. The first search reports every button already on the bus as
        /// arrived. Listeners are called on this thread.
        /// </summary>
        public void run()
        {
            while (true)
            {
                lock (m_oLock)
                {
                    while (m_bPaused && !m_bKilled)
                        System.Threading.Monitor.Wait(m_oLock);
                    if (m_bKilled)
                        return;
                    m_bSearching = true;
                }
                try
                {
                    Search();
                }
                finally
                {
                    lock (m_oLock)
                    {
                        m_bSearching = false;
                        System.Threading.Monitor.PulseAll(m_oLock);
                    }
                }
                lock (m_oLock)
                {
                    if (!m_bKilled)
                        System.Threading.Monitor.Wait(m_oLock, c_nSearchIntervalMilliseconds);
                }
            }
        }

        /// <summary>
        /// Stops searching after the search in progress. A blocking call waits for that search to
        /// end; a non-blocking call returns false while a search is still running.
        /// </summary>
        public bool pauseMonitor(bool bBlocking)
        {
            lock (m_oLock)
            {
                m_bPaused = true;
                while (bBlocking && m_bSearching)
                    System.Threading.Monitor.Wait(m_oLock);
                return !m_bSearching;
            }
        }

        /// <summary>
        /// Searching goes on at once; the next search reports what changed while paused. There is
        /// nothing to wait for, so both forms return at once.
        /// </summary>
        public void resumeMonitor(bool bBlocking)
        {
            lock (m_oLock)
            {
                m_bPaused = false;
                System.Threading.Monitor.PulseAll(m_oLock);
            }
        }

        /// <summary>
        /// Ends run() after the search in progress; it does not wait for that.
        /// </summary>
        public void killMonitor()
        {
            lock (m_oLock)
            {
                m_bKilled = true;
                System.Threading.Monitor.PulseAll(m_oLock);
            }
        }

        private void Search()
        {
            List<long> Present;
            OneWireIOException exFailed = null;
            m_Adapter.beginExclusive(true);
            try
            {
                Present = m_Adapter.ReadBus().Where(x => !m_bDoAlarmSearch).Select(x => x.Address).ToList();
            }
            catch (OneWireIOException ex)
            {
                Present = null;
                exFailed = ex;
            }
            finally
            {
                m_Adapter.endExclusive();
            }

            if (Present == null)
            {
                // A bus file that is only being rewritten is tried again at the next search; a
                // missing one is reported once, when the adapter goes away.
                if (!m_Adapter.adapterDetected() && !m_bNetworkFailed)
                {
                    m_bNetworkFailed = true;
                    foreach (var Listener in GetListeners())
                        Listener.networkException(new DeviceMonitorException(exFailed));
                }
                return;
            }
            m_bNetworkFailed = false;

            List<long> Departed = m_Known.Where(x => !Present.Contains(x)).ToList();
            List<long> Arrived = Present.Where(x => !m_Known.Contains(x)).Distinct().ToList();
            m_Known = new HashSet<long>(Present);

            if (Departed.Count > 0)
                foreach (var Listener in GetListeners())
                    Listener.deviceDeparture(new DeviceMonitorEvent(m_Adapter, Departed));
            if (Arrived.Count > 0)
                foreach (var Listener in GetListeners())
                    Listener.deviceArrival(new DeviceMonitorEvent(m_Adapter, Arrived));
        }

        private DeviceMonitorEventListener[] GetListeners()
        {
            lock (m_Listeners)
                return m_Listeners.ToArray();
        }
    }
}
