/*
 * Finds 1-Wire devices through a DeviceMonitor on a background thread, turns arrivals and
 * departures into events, and missions queued devices on a dedicated foreground worker.
 * Construction must happen on a thread that has a SynchronizationContext; that context is captured
 * so events raised from worker threads can be posted back to it. Start configures the adapter and
 * launches both threads, while Stop, or a failed IsInterfaceValid, signals quit and kills the
 * monitor. Each operation that talks to a device (missioning, stopping, downloading) first pauses
 * the shared monitor, read under m_oMonitorLock, and resumes it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ZENVAREL;
using ButtonInterface.Properties;
using OneWire;
using OneWire.Adapter;
using OneWire.Application.Monitor;
using OneWire.Container;
using OneWire.Exceptions;

namespace ButtonInterface
{
  public class ButtonInterfaceManager : IProgress<double>
  {
    // This class will view who is around, will command the configuration and will
    // command the data download
    //
    // Configuration will be initiated via plugging in

    #region Private and Internal Members
    readonly object m_oLock = new Object();
    /// <summary>
    /// Pending mission records, guarded by m_oLock; the head stays queued while it is being
    /// attempted and is removed only once it succeeds or its retries are given up.
    /// </summary>
    readonly Queue<MissioningRecord> m_DevicesToLaunch = new Queue<MissioningRecord>();
    /// <summary>
    /// Set while m_DevicesToLaunch may hold work; QueueToMission sets it and MissionThread resets
    /// it, both under m_oLock, so a newly queued record can never be left with the event reset.
    /// </summary>
    readonly ManualResetEvent m_evtLaunchDevices = new ManualResetEvent(false);
    /// <summary>
    /// Signalled by EndMonitoring; it is first in MissionThread's wait array so that it takes
    /// precedence over pending launches.
    /// </summary>
    readonly ManualResetEvent m_evtQuit = new ManualResetEvent(false);
    /// <summary>
    /// Serves as a thread-safe flag for automatic download on arrival; it is read with WaitOne(0),
    /// so checking it never blocks.
    /// </summary>
    ManualResetEvent m_evtAutoDownload = new ManualResetEvent(false);
    /// <summary>
    /// Construction time; deviceArrival skips auto-download until more than one second has passed
    /// since it.
    /// </summary>
    readonly DateTime m_dtStart = DateTime.UtcNow;
    readonly ButtonMonitorEventHandler m_MonitorEventHandler;

    readonly DSPortAdapter m_PortAdapter;
    readonly SynchronizationContext m_SyncContext;
    /// <summary>
    /// Guards reading and clearing m_Monitor, so worker threads take a consistent snapshot of it.
    /// </summary>
    object m_oMonitorLock = new object();
    DeviceMonitor m_Monitor;
    Thread m_BackgroundMissioningWorker;
    #endregion

    #region Construction
    /// <summary>
    /// Wraps the OneWireException thrown when no default adapter can be obtained in a
    /// NoButtonAdapterException, so callers handle a single type for a missing adapter.
    /// </summary>
    public static ButtonInterfaceManager GetInterface( bool bRetrieveTemperatureData )
    {
      try
      {
        return new ButtonInterfaceManager( OneWireAccessProvider.getDefaultAdapter(), bRetrieveTemperatureData );
      }
      catch (OneWireException ex)
      {
        throw new NoButtonAdapterException( ex );
      }
    }

    /// <summary>
    /// Throws if there is no current SynchronizationContext, because the Raise methods post to
    /// m_SyncContext from worker threads.
    /// </summary>
    protected ButtonInterfaceManager( DSPortAdapter PortAdapter, bool bRetrieveTemperatureData )
    {
      if (PortAdapter == null)
        throw new ArgumentNullException ("Adapter");

      if (SynchronizationContext.Current == null)
        throw new InvalidOperationException("DeviceQueue should be created in the same thread as the UI. So the context should already exist!");

      if (bRetrieveTemperatureData)
        m_evtAutoDownload.Set();
      else
        m_evtAutoDownload.Reset();

      m_PortAdapter = PortAdapter;
      m_SyncContext = SynchronizationContext.Current;
      // The listener only forwards monitor callbacks to this instance's deviceArrival,
      // deviceDeparture and networkException.
      m_MonitorEventHandler = new ButtonMonitorEventHandler(this);

    }
    #endregion
    #region Members

    /// <summary>
    /// Returns true only when the worker and the monitor both exist and the adapter is still
    /// detected; on false it tears monitoring down through EndMonitoring before returning.
    /// </summary>
    public bool IsInterfaceValid()
    {
      bool bReturn = (m_BackgroundMissioningWorker != null)
           && (m_Monitor != null)
           && (m_BackgroundMissioningWorker != null)
           && m_PortAdapter.adapterDetected();
      if (!bReturn)
        EndMonitoring();
      return bReturn;
    }

    /// <summary>
    /// The adapter is configured before the monitor starts, so the monitor's searches use these
    /// search and speed settings.
    /// </summary>
    public void Start()
    {
      ConfigureAdaptor(m_PortAdapter);
      BeginMonitoring(m_PortAdapter);
    }

    public void Stop()
    {
      EndMonitoring();
    }
    #endregion

    #region Adapter Configuration
    protected void ConfigureAdaptor(DSPortAdapter PortAdapter)
    {
      // The settings are applied inside an ExclusiveBlock on the adapter, and the fastest speed
      // the adapter reports is chosen: hyperdrive, then overdrive, then regular.
      using (new ExclusiveBlock(PortAdapter, null))
      {
        PortAdapter.setSearchAllDevices();
        PortAdapter.targetAllFamilies();
        if (PortAdapter.canHyperdrive())
          PortAdapter.setSpeed(DSPortAdapter.SPEED_HYPERDRIVE);
        else if (PortAdapter.canOverdrive())
          PortAdapter.setSpeed(DSPortAdapter.SPEED_OVERDRIVE);
        else
          PortAdapter.setSpeed(DSPortAdapter.SPEED_REGULAR);
      }
    }
    #endregion

    #region Monitoring 
    /// <summary>
    /// Each part is created only if it is missing. The monitor thread is a background thread, so it
    /// does not keep the process alive; the missioning worker is a foreground thread, so the
    /// process waits for it to exit.
    /// </summary>
    void BeginMonitoring( DSPortAdapter PortAdapter )
    {
      if (m_Monitor == null)
      {
        m_Monitor = new DeviceMonitor(PortAdapter);
        m_Monitor.setDoAlarmSearch(false);
        m_Monitor.addDeviceMonitorEventListener(m_MonitorEventHandler);

        var thrd = new Thread(BackgroundDeviceMonitorThread)
        {
          Name = @"ButtonMonitor",
          IsBackground = true
        };
        // The monitor is passed as the thread argument, and the thread reference itself is not
        // kept.
        thrd.Start(m_Monitor);
      }
      if (m_BackgroundMissioningWorker == null)
      {
        m_BackgroundMissioningWorker = new Thread(MissionThread) { IsBackground = false };
        m_BackgroundMissioningWorker.Start(this);
      }
    }

    void EndMonitoring()
    {
      //Stop the launching of devices from the queue
      m_evtQuit.Set();

      if (m_BackgroundMissioningWorker != null)
      {
        // The worker gets up to 5 seconds to see m_evtQuit and finish its current attempt; after
        // that the reference is dropped whether or not the worker has exited.
        m_BackgroundMissioningWorker.Join(5000);
        m_BackgroundMissioningWorker = null;
      }
      if (m_Monitor != null)
      {
        // The monitor is killed first and then cleared under m_oMonitorLock, so concurrent readers
        // get either the old monitor or null.
        m_Monitor.killMonitor();
        lock (m_oMonitorLock)
        {
          m_Monitor = null;
        }
      }
    }
    #endregion

    #region Events
    public event EventHandler<NewDeviceEventArgs> NewDeviceDetected;
    public event EventHandler<DownloadProgressEventArgs> DownloadProgress;
    public event EventHandler<DeviceAddedEventArgs> ReceivedDeviceData;
    public event EventHandler<DeviceRemovedEventArgs> DeviceRemoved;
    public event EventHandler<DeviceMissionStartedEventArgs> DeviceProgrammingStarted;
    public event EventHandler<DeviceMissionedEventArgs> DeviceProgrammingComplete;
    public event EventHandler<DeviceMissionStoppedEventArgs> DeviceMissionStopped;
    public event EventHandler<DeviceErrorEventArgs> DeviceError;

    void RaiseNewDeviceDetected(long lAddress, String strName, bool bSupported)
    {
      NewDeviceDetected.Dispatch(this, ()=> new NewDeviceEventArgs(lAddress, strName, bSupported));
    }

    void RaiseReceivedDeviceData(MissionData di)
    {
      if( ReceivedDeviceData != null )
      {
        // When the current context is not the one captured at construction, the handler runs later
        // through Post, with the args passed as the post state; otherwise it is invoked directly.
        // The same pattern is used for DeviceRemoved and DeviceProgrammingComplete.
        if( m_SyncContext != SynchronizationContext.Current )
          m_SyncContext.Post(oState => ReceivedDeviceData(this, (DeviceAddedEventArgs)oState), new DeviceAddedEventArgs(di));
        else
          ReceivedDeviceData(this, new DeviceAddedEventArgs(di));
      }
    }

    void RaiseDeviceRemoved(long lAddress)
    {
      if( DeviceRemoved != null )
      {
        if( m_SyncContext != SynchronizationContext.Current )
          m_SyncContext.Post( oState => DeviceRemoved( this, (DeviceRemovedEventArgs)oState ), new DeviceRemovedEventArgs( lAddress ) );
        else
          DeviceRemoved( this, new DeviceRemovedEventArgs( lAddress ) );
      }
    }

    void RaiseDeviceProgrammingStarted(MissioningRecord mr)
    {
      DeviceProgrammingStarted.Dispatch(this, () => new DeviceMissionStartedEventArgs(mr.MissionConfigurationPlanned));
    }

    void RaiseDeviceProgrammingComplete( MissioningRecord mr )
    {
      if( DeviceProgrammingComplete != null )
      {
        if( m_SyncContext != SynchronizationContext.Current )
          m_SyncContext.Post( oState => DeviceProgrammingComplete( this, (DeviceMissionedEventArgs)oState ), new DeviceMissionedEventArgs( mr ) );
        else
          DeviceProgrammingComplete( this, new DeviceMissionedEventArgs( mr ) );
      }
    }

    void RaiseDeviceError( string strErrorMessage )
    {
      DeviceError.Dispatch(this, () => new DeviceErrorEventArgs(strErrorMessage));
    }
    #endregion

    #region AutoDownload
    /// <summary>
    /// Setting it to true makes later device arrivals download data automatically; because it is
    /// backed by a ManualResetEvent, any thread can change it at any time.
    /// </summary>
    public bool AutoDownload
    {
      get
      {
        return m_evtAutoDownload.WaitOne(0);
      }
      set
      {
        if (value)
          m_evtAutoDownload.Set();
        else
          m_evtAutoDownload.Reset();
      }
    }
    #endregion

    #region Static Thread Functions
    /// <summary>
    /// Runs the monitor's loop on this thread; because of the as-cast and the null-conditional
    /// call, a wrong argument does nothing instead of throwing.
    /// </summary>
    static void BackgroundDeviceMonitorThread( object oMonitor )
    {
      DeviceMonitor dm = oMonitor as DeviceMonitor;
      dm?.run( );
    }
    #endregion

    #region Interface Cconfiguration
    /// <summary>
    /// Both the configuration and its Description are required. Enqueue and Set happen together
    /// under m_oLock, so MissionThread cannot reset the event between them.
    /// </summary>
    public void QueueToMission(MissionConfiguration cfg)
    {
      if (cfg == null)
        throw new ArgumentNullException("cfg");
      if (cfg.Description == null)
        throw new ArgumentNullException("Description");
      lock (m_oLock)
      {
        m_DevicesToLaunch.Enqueue(new MissioningRecord(cfg));
        m_evtLaunchDevices.Set();
      }
    }

    /// <summary>
    /// Runs until m_evtQuit is signalled; WaitAny returns 0 for quit, which ends the loop even while
    /// missions are still queued.
    /// </summary>
    static void MissionThread(object oThis)
    {
      ButtonInterfaceManager bim = (ButtonInterfaceManager)oThis;
      WaitHandle[] vtWaitHandles = { bim.m_evtQuit, bim.m_evtLaunchDevices };

      // Quit is first in the array and WaitAny reports the lowest signalled index, so quit wins
      // whenever both events are set.
      while (WaitHandle.WaitAny(vtWaitHandles) == 1)
      {
        //Grab the lead mission on the stack if present
        MissioningRecord mr = null;
        MissionConfiguration cfgCommitted = null;

        lock (bim.m_oLock)
        {
          if (bim.m_DevicesToLaunch.Count > 0)
          {
            // Peek rather than Dequeue: the record stays at the head, so a failed attempt can be
            // retried on the next pass.
            mr = bim.m_DevicesToLaunch.Peek();
          }
        }
        if (mr != null)
        {
          DeviceMonitor dm = null;
          try
          {
            //Make sure the 1-wire monitor is stopped (because when we program it, it will be lost and invalid)
            lock (bim.m_oMonitorLock)
            {
              dm = bim.m_Monitor;
            }
            if (dm != null)
            {
              // If pausing fails, continue skips both the dequeue and the empty-queue check. The
              // launch event is still set, so the next WaitAny returns at once and the same record
              // is tried again; the finally block still runs on continue.
              if (dm.pauseMonitor(false))
              {
                bim.RaiseDeviceProgrammingStarted(mr);
                //Execute the mission start on the specific device
                cfgCommitted = GetDeviceFrom(bim.m_PortAdapter, mr.MissionConfigurationPlanned.Address).Start(mr.MissionConfigurationPlanned);

                // Stores the configuration returned by the device's Start, not the planned one.
                mr.MarkSuccessful(cfgCommitted);
                Sounds.PlayJobsDone();
              }
              else
              {
                //We failed to pause monitor so try again
                continue;
              }
            }
            else
            {
              continue;
            }
          }
          catch (MissionValidationException ex )
          {
            // MissioningAttemptFailed chooses retry or give-up for every catch below: true leaves
            // the record at the head and loops again, while false falls through to dequeue it and
            // report completion.
            if (mr.MissioningAttemptFailed(ex))
              continue;
          }
          catch (OneWireIOException ex)
          {
            if (mr.MissioningAttemptFailed(ex))
              continue;
          }
          catch (OneWireException ex)
          {
            if (mr.MissioningAttemptFailed(ex))
              continue;
          }
          catch (ButtonException ex)
          {
            if (mr.MissioningAttemptFailed(ex))
              continue;
          }
          catch (Exception ex)
          {
            if (mr.MissioningAttemptFailed(ex))
              continue;
          }
          finally
          {
            //We re-start the monitor and kick off the events thread again
            dm?.resumeMonitor(false);
          }
          //We are here if we succeeded or we want to remove it from the device list
          lock (bim.m_oLock)
            bim.m_DevicesToLaunch.Dequeue();

          // Sounds.PlayError is called when the record did not end up missioned; completion is
          // reported in either case.
          if( !mr.IsMissioned )
            Sounds.PlayError();

          //Raise the 'work complete'
          bim.RaiseDeviceProgrammingComplete( mr );
        }

        // The launch event is cleared only once the queue is drained, so WaitAny then blocks until
        // the next QueueToMission or quit.
        lock (bim.m_oLock)
        {
          if (bim.m_DevicesToLaunch.Count == 0)
            bim.m_evtLaunchDevices.Reset();
        }
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The device is looked up on the caller's thread, and an error event is raised at once if no
    /// container exists for the address; the stop itself runs on a task. If there is no monitor, or
    /// it cannot be paused, the task ends without raising any event.
    /// </summary>
    public void StopMission(long lAddress)
    {
      var Device = GetDeviceFrom(m_PortAdapter, lAddress);
      if (Device == null)
      {
        RaiseDeviceError (String.Format("Unable to access {0:X}", lAddress));
        return;
      }
      Task.Factory.StartNew(() =>
      {
        DeviceMonitor dm = null;

        //Stop the 1-wire monitor for this operationv
        lock (m_oMonitorLock)
        { dm = m_Monitor; }

        if (dm != null)
        {
          if (dm.pauseMonitor(true))
          {
            try
            {
              Device.Stop();
              // Raised only when Stop returns without throwing; any exception becomes a
              // DeviceError carrying its message instead.
              DeviceMissionStopped.Dispatch(this, () => new DeviceMissionStoppedEventArgs(lAddress));
            }
            catch (Exception ex)
            {
              RaiseDeviceError(ex.Message);
            }
            finally
            {
              //start the 1-wire monitor again
              dm.resumeMonitor(false);
            }
          }
        }
      });
    }

    /// <summary>
    /// Works like StopMission, but the download also holds an ExclusiveBlock on the adapter and
    /// passes this manager as the progress sink, so DownloadProgress fires through
    /// IProgress&lt;double&gt;.Report.
    /// </summary>
    public void StartDataDownload(long lAddress)
    {
      var Device = GetDeviceFrom(m_PortAdapter, lAddress);
      if (Device == null)
      {
        RaiseDeviceError(String.Format("Unable to access {0:X}", lAddress));
        return;
      }
      Task.Factory.StartNew(() =>
      {
        DeviceMonitor dm = null;

        //Stop the 1-wire monitor for this operationv
        lock (m_oMonitorLock)
        { dm = m_Monitor; }
        if (dm != null)
        {
          if (dm.pauseMonitor(true))
          {
            try
            {
              using (new ExclusiveBlock(m_PortAdapter, "download"))
              {
                var di = Device.DownloadData(this);
                RaiseReceivedDeviceData(di);
              }
            }
            catch (Exception ex)
            {
              RaiseDeviceError(ex.Message);
            }
            finally
            {
              //start the 1-wire monitor again
              dm.resumeMonitor(false);
            }
          }
        }
      });
    }
    #endregion

    #region IDeviceMonitoreventHandler
    public void deviceArrival(DeviceMonitorEvent dme)
    {
      for (int iDevice = 0; iDevice < dme.getDeviceCount(); iDevice++)
      {
        long lAddress = dme.getAddressAsLongAt(iDevice);
        // Addresses whose low byte is 0x81 are ignored entirely: no event and no download.
        if ((lAddress & 0xFF) != 0x81)
        {
          var Device = GetDeviceFrom(dme, iDevice);
          // Unsupported devices are still reported, with a resource error string as the name and
          // Supported false.
          var strName = (Device == null) ? Resources.ERR_UnknownDeviceType : Device.Name;

          RaiseNewDeviceDetected(lAddress, strName, Device != null);

          TimeSpan ts = DateTime.UtcNow - m_dtStart;
          // Auto-download needs a supported device, the auto-download flag set, and more than one
          // second since construction; for example, a device detected 0.5 s after start is
          // reported but not downloaded. The download runs synchronously inside this callback, and
          // any failure becomes a DeviceError.
          if ((Device != null) && m_evtAutoDownload.WaitOne(0) && (ts > TimeSpan.FromSeconds(1)))
          {
            try
            {
              var di = Device.DownloadData(this);
              RaiseReceivedDeviceData(di);
            }
            catch (Exception ex)
            {
              RaiseDeviceError(ex.Message);
            }
          }
        }
      }
    }

    /// <summary>
    /// Each departed address gets one Sounds.PlayRemoved call and one DeviceRemoved event.
    /// </summary>
    public void deviceDeparture(DeviceMonitorEvent dme)
    {
      for (int iDevice = 0; iDevice < dme.getDeviceCount(); iDevice++)
      {
        Sounds.PlayRemoved();
        RaiseDeviceRemoved(dme.getAddressAsLongAt(iDevice));
      }
    }

    public void networkException(DeviceMonitorException dme)
    {
      RaiseDeviceError(dme.getException().Message);
    }
    #endregion

    #region IProgress<double>
    /// <summary>
    /// Explicit implementation, reachable only through the IProgress&lt;double&gt; interface that
    /// DownloadData receives.
    /// </summary>
    void IProgress<double>.Report(double value)
    {
      DownloadProgress.Dispatch(this, () => new DownloadProgressEventArgs(value));
    }
    #endregion

    #region Device Creation
    /// <summary>
    /// A null container trips Debug.Assert in debug builds and yields null, which callers treat as
    /// an unsupported device.
    /// </summary>
    static IOneWireDevice GetDeviceFrom(DeviceMonitorEvent dme, int iDevice)
    {
      OneWireContainer Container = dme.getContainerAt(iDevice);
      if (Container == null)
      {
        Debug.Assert(false);
        return null;
      }
      // Both lookups switch the container to its maximum speed before wrapping it.
      Container.setSpeed(Container.getMaxSpeed(), true);
      return WrapContainer(Container);
    }

    static IOneWireDevice GetDeviceFrom(DSPortAdapter pa, long lAddress)
    {
      // Builds a container from the address alone, then binds it to the adapter and address with
      // setupContainer before use.
      OneWireContainer Container = pa.getDeviceContainer(lAddress);
      if (Container == null)
        return null;


      Container.setupContainer(pa, lAddress);
      Container.setSpeed(Container.getMaxSpeed(), true);

      return WrapContainer(Container);
    }

    /// <summary>
    /// Only OneWireContainer21 and OneWireContainer41 are wrapped; anything else returns null,
    /// which is how callers detect unsupported devices.
    /// </summary>
    static IOneWireDevice WrapContainer(OneWireContainer Container)
    {
      if (Container is OneWireContainer21)
        return new OneWireDevice21(Container as OneWireContainer21);
      if (Container is OneWireContainer41)
        return new OneWireDevice41(Container as OneWireContainer41);
      return null;
    }
    #endregion
  }

}
