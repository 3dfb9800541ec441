/*
 * Describes a device connection over a SICS port with an RPC dispatcher, its main IRpcDevice and
 * internal devices, software download control and connection lifecycle. The enums give the values
 * for software update strategy, software status, download progress and connection state.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Core.Ports;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice {
    public enum SoftwareUpdateStrategy {
        Update,
        DoNotUpdate,
        Ignore,
        // values read by 004 BusinessLogic
        Force,
        Yes,
        Download,
        BlockBootloader,
        AskIfOutdated
    }

    /// <summary>
    /// UpdateRequired equals Outdated (2), and Current equals UpToDate (1).
    /// </summary>
    public enum SoftwareStatus {
        Unknown,
        UpToDate,
        Outdated,
        Ignored,
        // values read by 004 BusinessLogic
        UpdateRequired = Outdated,
        Current = UpToDate,
    }

    /// <summary>
    /// InProgress is 0, Failed is 1 and Succeeded is 2. Canceled (3) and Started (4) are new
    /// values, and Downloading equals InProgress.
    /// </summary>
    public enum SoftwareDownloadProgressStatus {
        InProgress,
        Failed,
        Succeeded,
        // values read by 004 BusinessLogic
        Downloading = InProgress,
        Canceled = 3,
        Started = 4,
    }

    /// <summary>
    /// Values do not follow declaration order: Running is 2, DownloadingSoftware 3, Error 4,
    /// DownloadingDeviceSoftware 5 and Disconnected 6, then gaps up to DataExchange at 20. Started
    /// aliases Running.
    /// </summary>
    public enum SerialRpcDeviceState {
        Initial,
        Connecting,
        Running,
        DownloadingSoftware,
        DownloadingDeviceSoftware = 5,
        Error = 4,
        Disconnected = 6,
        // values read by 004 BusinessLogic
        UpdateError = 7,
        Aborted = 10,
        StartupError = 11,
        Started = Running,
        FourthHandshake = 17,
        Closed = 19,
        DataExchange = 20,
    }

    public interface ISerialRpcDevice : IDisposable {
        event EventHandler<SoftwareDownloadProgressEventArgs> SoftwareDownloadProgress;
        event EventHandler<StateChangedEventArgs<SerialRpcDeviceState>> StateChanged;
        SerialRpcDeviceState State { get; }
        SerialRpcDeviceState ErroneousState { get; }
        IRpcDevice Device { get; }
        IList<IRpcDevice> InternalDevices { get; }
        void Init();
        void Reset();
        void Restart();
        void Disconnect();
        void DisableHeartbeat();
        ISicsPort SicsPort { get; }
        IRpcDispatcher RpcDispatcher { get; }
        SoftwareUpdateStrategy DownloadSoftware { get; set; }
        bool Disabled { get; set; }
        SoftwareStatus AllSoftwareStatus { get; }
        bool HasSubDevicesWithOutdatedSoftwareStatus { get; }
    }
}
