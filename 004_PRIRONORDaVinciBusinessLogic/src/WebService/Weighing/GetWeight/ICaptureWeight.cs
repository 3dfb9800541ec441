using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    /// <summary>
    /// A weight capture; check Validate before starting.
    /// </summary>
    interface ICaptureWeight : IDisposable
    {
        /// <summary>
        /// Validates the data so that the weighing can be started.
        /// </summary>
        /// <returns>null - no error. Error message in case of error.</returns>
        string Validate();

        /// <summary>
        /// Stop is separate from Dispose.
        /// </summary>
        void StartCapture();

        void StopCapture();
    }
}
