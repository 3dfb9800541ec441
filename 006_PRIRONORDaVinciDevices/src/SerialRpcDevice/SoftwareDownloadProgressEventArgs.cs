/*
 * Progress event arguments for a software download. They add the device type, the device's
 * software info and a download status to the base class's step counts. All three values are set
 * once in the constructor and exposed only through getters, so a handler cannot change what later
 * handlers see.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Devices;
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    public class SoftwareDownloadProgressEventArgs : ProgressEventArgs
    {
        private readonly DeviceType _deviceType;
        private readonly DeviceSoftwareInfo _deviceSoftwareInfo;
        private readonly SoftwareDownloadProgressStatus _status;

        /// <summary>
        /// totalSteps and currentStep are passed unchanged to ProgressEventArgs, which keeps the
        /// step counts.
        /// </summary>
        public SoftwareDownloadProgressEventArgs(int totalSteps, int currentStep, DeviceType deviceType, DeviceSoftwareInfo deviceSoftwareInfo, SoftwareDownloadProgressStatus status)
            :base(totalSteps, currentStep)
        {
            _deviceType = deviceType;
            _deviceSoftwareInfo = deviceSoftwareInfo;
            _status = status;
        }

        public DeviceType DeviceType
        {
            get { return _deviceType; }
        }

        public DeviceSoftwareInfo DeviceSoftwareInfo
        {
            get { return _deviceSoftwareInfo; }
        }

        public SoftwareDownloadProgressStatus Status
        {
            get { return _status; }
        }
    }
}
