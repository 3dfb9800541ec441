/*
 * Declares an updater that is started with the list of available software, reports download
 * progress and state changes, and exposes the chosen DeviceSoftwareInfo and the HardwareId.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice {
    public enum SoftwareUpdaterState {
        Initial,
        Done,
        ChoosingSoftware,
        DownloadingSoftware,
        Error
    }

    public interface ISoftwareUpdater {
        event EventHandler<ProgressEventArgs> SoftwareDownloadProgress;
        event EventHandler<StateChangedEventArgs<SoftwareUpdaterState>> StateChanged;
        SoftwareUpdaterState State { get; }
        DeviceSoftwareInfo DeviceSoftwareInfo { get; }
        string HardwareId { get; }

        void Start(IEnumerable<DeviceSoftwareInfo> availableSoftware);
        /// <summary>
        /// This is a plain interface method, since ISoftwareUpdater does not extend IDisposable.
        /// </summary>
        void Dispose();
    }
}
