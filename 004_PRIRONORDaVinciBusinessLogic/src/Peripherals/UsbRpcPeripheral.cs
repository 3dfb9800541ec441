/*
 * Manages a USB peripheral reached through a virtual serial port that speaks an RPC protocol, and
 * tracks its connection state and firmware updates. Reconnect creates the port and a
 * SerialRpcDevice; the device's StateChanged events then move ConnectionState: Running leads to
 * the subclass's OnConnected and Connected, download states to SoftwareUpdateInProgress, Error to
 * an overridable hook, and Disconnected to disposing the port. UpdateRpcDevice forces a download
 * by resetting the device and turns per-device download events into one overall progress event
 * until Running finalizes the update. Device and port fields are read and replaced under
 * lock(this), and connect and disconnect work is posted to the "BusinessWorker" thread. The RS-232
 * properties read and write the peripheral entity and fall back to DefaultSerialPortConfig.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;

using log4net;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
  /// <summary>
  /// Subclasses supply the USB identity and OnConnected, which receives the running RPC device once
  /// it reaches Running.
  /// </summary>
  public abstract class UsbRpcPeripheral : Peripheral, IUsbRpcPeripheral, IUsbPeripheral
  {
    /// <summary>
    /// Replaced by OnReconnect and cleared by OnDisconnected or Dispose; most access goes through
    /// the SerialPort property.
    /// </summary>
    private IVirtualSerialPort _virtualSerialPort;
    /// <summary>
    /// Null until OnReconnect succeeds and again after DisposeSerialDevice, so readers check for
    /// null under the lock.
    /// </summary>
    private SerialRpcDevice _serialRpcDevice;
    /// <summary>
    /// Resolved once in the constructor; state-change work and disposal are queued on this worker.
    /// </summary>
    private readonly IWorker _businessWorker;
    /// <summary>
    /// Fallback for every RS-232 property whose entity value is null: 19200 baud, 8 data bits, no
    /// parity, one stop bit, RTS handshake, CRLF line ending.
    /// </summary>
    [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
    public static readonly SerialPortConfig DefaultSerialPortConfig = new SerialPortConfig
    {
      Baudrate = 19200,
      Parity = Parity.None,
      DataBits = 8,
      StopBits = StopBits.One,
      NewLine = "\r\n",
      Handshake = Handshake.RequestToSend,
    };

    private static readonly ILog Logger = LogManager.GetLogger(typeof(UsbRpcPeripheral));
    /// <summary>
    /// Internal devices still pending in the current update; set by UpdateRpcDevice before the
    /// progress handler is attached, so CalculateUpdateProgress always sees a list.
    /// </summary>
    private List<DeviceType> _internalDevicesToBeUpdated;
    /// <summary>
    /// Volatile because it is written from the device's event thread and the business worker and
    /// read without the lock.
    /// </summary>
    private volatile UsbRpcPeripheralConnectionState _connectionState;
    /// <summary>
    /// Download strategy given to each new SerialRpcDevice created in OnReconnect.
    /// </summary>
    private readonly SoftwareUpdateStrategy _initialUpdateStrategy;

    public abstract string DeviceTypeName { get; }
    protected abstract void OnConnected(ISerialRpcDevice serialRpcDevice);
    public abstract int VendorId { get; }
    public abstract int ProductId { get; }
    public abstract string SerialNumber { get; }

    protected UsbRpcPeripheral(PeripheralEntity entity, SoftwareUpdateStrategy initialUpdateStrategy)
      : base(entity)
    {
      _initialUpdateStrategy = initialUpdateStrategy;
      _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
    }

    /// <summary>
    /// Raised by the ConnectionState setter on the thread that changed the state, outside any lock.
    /// </summary>
    public event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> ConnectionStateChanged;
    /// <summary>
    /// Raised from SerialRpcDeviceOnSoftwareDownloadProgress with an already scaled overall
    /// percentage.
    /// </summary>
    protected event EventHandler<UpdateProgressEventArgs> OverallDeviceUpdateProgressChanged;

    public Spectra.MineZo.Node.NodeInformation NodeInformation
    {
      get
      {
        lock (this)
        {
          // Null when no device exists or the device has no node yet.
          return _serialRpcDevice == null ? null : _serialRpcDevice.Device?.NodeInformation;
        }
      }
    }

    protected SoftwareStatus DeviceSoftwareStatus
    {
      get
      {
        lock (this)
        {
          // Falls back to the enum default when no device exists.
          return _serialRpcDevice?.AllSoftwareStatus ?? default(SoftwareStatus);
        }
      }
    }

    protected void UpdateRpcDevice()
    {
      lock (this)
      {
        if (_serialRpcDevice == null)
        {
          throw new SpectraOperationRefusedException("No rpc device available to update.");
        }

        // Reads NodeInformation, which takes the same lock again; Monitor locks are re-entrant, so
        // this does not block.
        LogActualSoftwareVersion();
        // Only internal devices whose software is not UpToDate count toward overall progress. If the
        // device is not Running, the list stays empty and the main device alone makes up
        // 100%.
        _internalDevicesToBeUpdated = _serialRpcDevice.State == SerialRpcDeviceState.Running ?
          _serialRpcDevice.InternalDevices
          .Where(device => device.SoftwareStatus != SoftwareStatus.UpToDate)
          .Select(device => device.DeviceType)
          .ToList() :
          new List<DeviceType>();
        // This handler is removed again in FinalizeSoftwareUpdate when the device returns to
        // Running, or in DisposeSerialDevice.
        _serialRpcDevice.SoftwareDownloadProgress += SerialRpcDeviceOnSoftwareDownloadProgress;
        _serialRpcDevice.DownloadSoftware = SoftwareUpdateStrategy.Force;
        // Reset restarts the device with the Force strategy, which triggers the download.
        // Completion arrives later as a StateChanged to Running.
        _serialRpcDevice.Reset();
      }
    }

    private void LogActualSoftwareVersion()
    {
      string softwareVersion = "unknown";
      if ((NodeInformation != null) && !string.IsNullOrEmpty(NodeInformation.SoftwareVersion))
      {
        softwareVersion = NodeInformation.SoftwareVersion;
      }

      Logger.DebugFormat("Update {0} device: actual version {1}", DeviceTypeName, softwareVersion);
    }

    private void SerialRpcDeviceOnSoftwareDownloadProgress(object sender, SoftwareDownloadProgressEventArgs e)
    {
      int progress = CalculateUpdateProgress(e);
      var status = ConvertStatus(e.Status);
      FireOverallDeviceUpdateProgressChangedEvent(progress, status, e.DeviceSoftwareInfo);
    }

    /// <summary>
    /// Konvertiert die Device Status auf Update Status.
    /// </summary>
    /// <param name="status">zu konvertierender Status.</param>
    /// <returns>Übersetzter Status.</returns>
    private static SoftwareUpdateProgressStatus ConvertStatus(SoftwareDownloadProgressStatus status)
    {
      // Every status other than Succeeded and InProgress maps to Failed.
      if (status == SoftwareDownloadProgressStatus.Succeeded)
      {
        return SoftwareUpdateProgressStatus.Succeeded;
      }

      if (status == SoftwareDownloadProgressStatus.InProgress)
      {
        return SoftwareUpdateProgressStatus.InProgress;
      }

      return SoftwareUpdateProgressStatus.Failed;
    }

    private int CalculateUpdateProgress(SoftwareDownloadProgressEventArgs e)
    {
      const int MaxSingleDeviceProgressValue = 100;
      var progress = 0;
      lock (this)
      {
        // One share for the main device plus one per pending internal device.
        int numberOfDevices = _internalDevicesToBeUpdated.Count + 1;
        int maxOverallProgressValue = MaxSingleDeviceProgressValue;
        // The two 100 factors cancel, so the result is e.Progress divided by the device count with
        // integer division; for example, two pending internal devices and e.Progress 60 give
        // 60*100/300 = 20.
        progress = e.Progress * maxOverallProgressValue / (numberOfDevices * maxOverallProgressValue);

        // A device that reports completion is dropped from the list, so later events divide by one
        // fewer device.
        if ((e.Progress >= MaxSingleDeviceProgressValue) && _internalDevicesToBeUpdated.Contains(e.DeviceType))
        {
          _internalDevicesToBeUpdated.Remove(e.DeviceType);
        }
      }

      return progress;
    }

    private void FireOverallDeviceUpdateProgressChangedEvent(int progress, SoftwareUpdateProgressStatus status, DeviceSoftwareInfo deviceSoftwareInfo)
    {
      Logger.DebugFormat("Update progress changed: Progress {0}; State {1}", progress, status);
      var overallUpdateProgressEventArgs = new UpdateProgressEventArgs(progress, status, deviceSoftwareInfo);
      OverallDeviceUpdateProgressChanged?.Invoke(this, overallUpdateProgressEventArgs);
    }

    protected string DesktopSerialPortName { get; set; }

    public override bool Reconnect()
    {
      // Only a Disconnected peripheral starts a new connection; calls in any other state do
      // nothing. The result is false on every path, because the outcome arrives later through
      // ConnectionState.
      if (ConnectionState == UsbRpcPeripheralConnectionState.Disconnected)
      {
        IsAttached = true;
        ConnectionState = UsbRpcPeripheralConnectionState.Connecting;
        OnReconnect();
      }

      return false;
    }

    protected override bool OnReconnect()
    {
      lock (this)
      {
        // Needs a plugged USB device with a known friendly name; otherwise nothing is created and
        // the state stays Connecting.
        if (IsUsbPlugged(this) && !string.IsNullOrEmpty(FriendlyName))
        {
          try
          {
            // Any earlier RPC device is unsubscribed and disposed before its port is replaced.
            DisposeSerialDevice();
            SerialPort = CreateVirtualSerialPort(this);
            // The port is closed here if it is already open, before it is passed to the device.
            if (SerialPort.IsOpen)
            {
              SerialPort.Close();
            }
            var productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
            var usbDriverWorker = ServiceLocator.Default.GetInstance<IWorker>("UsbDriverWorker");
            var deviceWorker = ServiceLocator.Default.GetInstance<IWorker>("DeviceWorker");
            var heartbeatEnabled = SystemSettings.Devices.DlcHeartbeatEnabled;
            _serialRpcDevice = new SerialRpcDevice(SerialPort, productSoftwareInfo.DeviceSoftware, deviceWorker, usbDriverWorker, heartbeatEnabled)
            {
              DownloadSoftware = _initialUpdateStrategy,
            };
            // The heartbeat is disabled right after construction, before Init, whatever the
            // setting passed in.
            _serialRpcDevice.DisableHeartbeat();
            // Subscribing before Init ensures the first state change from Init is not missed.
            _serialRpcDevice.StateChanged += RpcDeviceOnStateChanged;
            _serialRpcDevice.Init();
            // The device now connects in the background; RpcDeviceOnStateChanged reports the
            // result.
            return false;
          }
          catch (IOException ex)
          {
            // Only IOException is caught; the peripheral then stays in Connecting with no device.
            Logger.WarnFormat("Unable to create and open serial port on {0}: {1} - {2}", FriendlyName, ex.GetType().Name, ex.Message);
          }
        }

        return false;
      }
    }

    public override void Disconnect()
    {
      // Only a live or failed connection is torn down through the device; any other state jumps
      // straight to Disconnected.
      if (ConnectionState == UsbRpcPeripheralConnectionState.Connected || ConnectionState == UsbRpcPeripheralConnectionState.Error)
      {
        ConnectionState = UsbRpcPeripheralConnectionState.Disconnecting;
        OnDisconnect();
      }
      else
      {
        ConnectionState = UsbRpcPeripheralConnectionState.Disconnected;
      }

      // Disposal runs on the business worker: directly when already on that thread, otherwise
      // queued.
      if (_businessWorker.CheckAccess())
      {
        DisposeSerialDevice();
      }
      else
      {
        _businessWorker.DoTask(DisposeSerialDevice);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Disconnect of already removed device.")]
    protected override void OnDisconnect()
    {
      lock (this)
      {
        try
        {
          // Throws NullReferenceException, which is caught and logged, when the device was already
          // disposed.
          _serialRpcDevice.Disconnect();
        }
        catch (Exception ex)
        {
          Logger.Info("Exception caught while disconnecting UsbRpcPeripheral", ex);
        }
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Disconnect of already removed device.")]
    protected virtual void OnDisconnected()
    {
      lock (this)
      {
        try
        {
          if (_virtualSerialPort != null)
          {
            // The field is cleared before Dispose, so other code sees null even if Dispose throws.
            var virtualSerialPort = _virtualSerialPort;
            _virtualSerialPort = null;
            virtualSerialPort.Dispose();
            Logger.Info("USB RPC Device Serial Port Closed and Disposed.");
          }
        }
        catch (Exception ex)
        {
          Logger.Info("Exception caught while disconnecting UsbRpcPeripheral", ex);
        }
      }

      // Reached after both success and failure, so the peripheral can always be reconnected.
      ConnectionState = UsbRpcPeripheralConnectionState.Disconnected;
      IsAttached = false;
    }

    private void RpcDeviceOnStateChanged(object sender, StateChangedEventArgs<SerialRpcDeviceState> stateChangedEventArgs)
    {
      Logger.DebugFormat(CultureInfo.InvariantCulture, "Device state changed: {0}", stateChangedEventArgs.State);
      if (stateChangedEventArgs.State == SerialRpcDeviceState.Running)
      {
        // Runs on the event thread before the queued work, so the progress handler is removed and
        // Force is reset before OnConnected.
        FinalizeSoftwareUpdate();
        _businessWorker.DoTask(() =>
        {
          lock (this)
          {
            // Under the lock so _serialRpcDevice cannot be disposed while the subclass sets it up;
            // Connected is raised only after OnConnected returns.
            OnConnected(_serialRpcDevice);
          }

          ConnectionState = UsbRpcPeripheralConnectionState.Connected;
        });
      }
      else if (stateChangedEventArgs.State == SerialRpcDeviceState.DownloadingDeviceSoftware || stateChangedEventArgs.State == SerialRpcDeviceState.DownloadingSoftware)
      {
        ConnectionState = UsbRpcPeripheralConnectionState.SoftwareUpdateInProgress;
      }
      else if (stateChangedEventArgs.State == SerialRpcDeviceState.Error)
      {
        lock (this)
        {
          // The hook runs under the lock and gets the state that failed and the current download
          // strategy; the default hook queues OnDisconnect.
          OnRpcDeviceStateError(_serialRpcDevice.ErroneousState, _serialRpcDevice.DownloadSoftware);
        }

        ConnectionState = UsbRpcPeripheralConnectionState.Error;
      }
      else if (stateChangedEventArgs.State == SerialRpcDeviceState.Disconnected)
      {
        // Queued so the port is disposed on the business worker rather than on the device's event
        // thread.
        _businessWorker.DoTask(OnDisconnected);
      }
    }

    protected virtual void OnRpcDeviceStateError(SerialRpcDeviceState erroneousState, SoftwareUpdateStrategy downloadSoftware)
    {
      Logger.Info("USB RPC Device ERROR");
      _businessWorker.DoTask(OnDisconnect);
    }

    private void FinalizeSoftwareUpdate()
    {
      lock (this)
      {
        _serialRpcDevice.SoftwareDownloadProgress -= SerialRpcDeviceOnSoftwareDownloadProgress;
        // Turning Force back to Download keeps later resets from forcing another download.
        if (_serialRpcDevice.DownloadSoftware == SoftwareUpdateStrategy.Force)
        {
          _serialRpcDevice.DownloadSoftware = SoftwareUpdateStrategy.Download;
        }
      }

      LogActualSoftwareVersion();
    }

    protected IVirtualSerialPort SerialPort
    {
      get { return _virtualSerialPort; }

      private set
      {
        // Assigns only a different reference; the previous port is not disposed here.
        if (value != _virtualSerialPort)
        {
          _virtualSerialPort = value;
        }
      }
    }

    public int Baudrate
    {
      // A null entity value means the default baud rate; the setter validates, stores and records
      // the change with the old value.
      get { return Entity.Rs232BaudRate ?? DefaultSerialPortConfig.Baudrate; }
      set
      {
        int oldValue = Baudrate;
        if (value != oldValue)
        {
          CheckBaudrate(value);
          Entity.Rs232BaudRate = value;
          RegisterChange("Baudrate", oldValue, value);
        }
      }
    }

    public int Bits
    {
      get { return Entity.Rs232Bits ?? DefaultSerialPortConfig.DataBits; }
      // Private: bit count and parity change together only through Mode.
      private set
      {
        int oldValue = Bits;
        if (value != oldValue)
        {
          CheckDataBits(value);
          Entity.Rs232Bits = value;
          RegisterChange("Bits", oldValue, value);
        }
      }
    }

    public Parity Parity
    {
      get { return (Parity?)Entity.Rs232Parity ?? DefaultSerialPortConfig.Parity; }
      private set
      {
        Parity oldValue = Parity;
        if (value != oldValue)
        {
          CheckParity(value);
          Entity.Rs232Parity = (int)value;
          RegisterChange("Parity", oldValue, value);
        }
      }
    }

    public Rs232Mode Mode
    {
      get
      {
        // Accepted combinations are 7 bits with even, no or odd parity, and 8 bits with no parity;
        // for example, 8 bits with even parity throws.
        switch (Bits)
        {
          case 7:
            {
              switch (Parity)
              {
                case Parity.Even:
                  return Rs232Mode.Even7;
                case Parity.None:
                  return Rs232Mode.No7;
                case Parity.Odd:
                  return Rs232Mode.Odd7;
              }

              break;
            }

          case 8:
            {
              if (Parity == Parity.None)
              {
                return Rs232Mode.No8;
              }

              break;
            }
        }
        throw new InvalidOperationException("Rs232 configuration contains invalid data!");
      }

      set
      {
        var mode = value;
        switch (mode)
        {
          case Rs232Mode.Odd7:
            // Bits is written before Parity, so if the parity check throws, the new bit count
            // stays stored.
            Bits = 7;
            Parity = Parity.Odd;
            break;
          case Rs232Mode.No7:
            Bits = 7;
            Parity = Parity.None;
            break;
          case Rs232Mode.Even7:
            Bits = 7;
            Parity = Parity.Even;
            break;
          case Rs232Mode.No8:
            Bits = 8;
            Parity = Parity.None;
            break;
          default:
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Rs232Mode '{0}' is not supported.", value));
        }
      }
    }

    public StopBits StopBits
    {
      // Stored as an int in the entity and cast back, with the default when null; the setter works
      // like Baudrate's.
      get { return (StopBits?)Entity.Rs232StopBits ?? DefaultSerialPortConfig.StopBits; }
      set
      {
        StopBits oldValue = StopBits;
        if (value != oldValue)
        {
          CheckStopBits(value);
          Entity.Rs232StopBits = (int)value;
          RegisterChange("StopBits", oldValue, value);
        }
      }
    }

    public Handshake Handshake
    {
      get { return (Handshake?)Entity.Rs232Handshake ?? DefaultSerialPortConfig.Handshake; }
      set
      {
        Handshake oldValue = Handshake;
        if (value != oldValue)
        {
          CheckHandshake(value);
          Entity.Rs232Handshake = (int)value;
          RegisterChange("Handshake", oldValue, value);
        }
      }
    }

    private void DisposeSerialDevice()
    {
      lock (this)
      {
        if (_serialRpcDevice != null)
        {
          // Both handlers are detached before Dispose so that no late event reaches a disposed
          // device.
          _serialRpcDevice.StateChanged -= RpcDeviceOnStateChanged;
          _serialRpcDevice.SoftwareDownloadProgress -= SerialRpcDeviceOnSoftwareDownloadProgress;
          _serialRpcDevice.Dispose();
          _serialRpcDevice = null;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The port is disposed before the device that uses it; each reference is set to null so a
        // repeated call does nothing.
        if (_virtualSerialPort != null)
        {
          _virtualSerialPort.Dispose();
          _virtualSerialPort = null;
        }

        DisposeSerialDevice();
      }

      base.Dispose(disposing);
    }

    public UsbRpcPeripheralConnectionState ConnectionState
    {
      get
      {
        return _connectionState;
      }

      private set
      {
        // The event fires only on an actual change, so a repeated value raises nothing.
        if (_connectionState != value)
        {
          Logger.InfoFormat("RPC connection state changed for {0}: {1} -> {2}", Name, _connectionState, value);
          _connectionState = value;
          ConnectionStateChanged?.Invoke(
            this,
            new StateChangedEventArgs<UsbRpcPeripheralConnectionState>(_connectionState));
        }
      }
    }

    public override string ToString()
    {
      var result = base.ToString();
      // Appends the subclass's SerialNumber to the base text.
      return "{0} SerialNumber={1}".FormatInvariant(result, SerialNumber);
    }
  }
}
