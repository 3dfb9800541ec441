using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer
{
    /// <summary>
    /// InternalIonizer service interface.
    /// </summary>
    public interface IInternalIonizerRpcDevice : IRpcDeviceService, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Event fired when status is set.
        /// </summary>
        event EventHandler<InternalIonizerStatusChangedEventArgs> InternalIonizerStatusChanged;

        /// <summary>
        /// Gets a value indicating whether the internal ionizer is available.
        /// </summary>
        bool IsInternalIonizerAvailable { get; }

        /// <summary>
        /// Reads the internal ionizer status.
        /// </summary>
        /// <returns>Returns the current internal ionizer status.</returns>
        InternalIonizerStatus ReadInternalIonizerStatus();

        /// <summary>
        /// Switches the InternalIonizer off.
        /// </summary>
        void SwitchOff();

        /// <summary>
        /// Switches the InternalIonizer on.
        /// </summary>
        /// <param name="ionizingMillisecondsTimeout">The time for ionizing in milliseconds.</param>
        void SwitchOn(uint ionizingMillisecondsTimeout);
    }
}
