using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Progress of a peripheral's software update: percent done, status and the software being
    /// installed.
    /// </summary>
    public class UpdateProgressEventArgs : EventArgs
    {
        public UpdateProgressEventArgs(int progress, SoftwareUpdateProgressStatus status, DeviceSoftwareInfo deviceSoftwareInfo)
        {
            Progress = progress;
            Status = status;
            DeviceSoftwareInfo = deviceSoftwareInfo;
        }

        public int Progress { get; private set; }

        public SoftwareUpdateProgressStatus Status { get; private set; }

        public DeviceSoftwareInfo DeviceSoftwareInfo { get; private set; }
    }
}
