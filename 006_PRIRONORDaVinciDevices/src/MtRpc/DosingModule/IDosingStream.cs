using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingStream;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    /// <summary>
    /// Controls a dosing stream. To get easier weight change notification during dosing.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public interface IDosingStream : IRpcDeviceService, IDisposable
    {
        /// <summary>
        /// Event fired when the status of the dosing weight changed.
        /// </summary>
        event EventHandler<DosingWeightUpdateEventArgs> DosingWeightUpdated;

        /// <summary>
        /// Starts the dosing stream with the given algorithm.
        /// </summary>
        /// <param name="updateRate">The update rate in millis.</param>
        /// <param name="algorithmType">The type of the algorithm.</param>
        void StartStream(byte updateRate, AlgorithmType algorithmType);

        /// <summary>
        /// Stops the currently running dosing stream.
        /// </summary>
        void StopStream();
    }
}
