using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Devices.Inclinometer.Generated;

namespace PRIRONOR.DaVinci.Devices.Inclinometer
{
    /// <summary>
    /// The enum to represent the inclinometer level status.
    /// </summary>
    public enum LevelStatus
    {
        /// <summary>
        /// The level status is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Device is perfectly in level.
        /// </summary>
        PerfectlyInLevel,

        /// <summary>
        /// Device is in level.
        /// </summary>
        InLevel,

        /// <summary>
        /// Device is in legal limits.
        /// </summary>
        InLegalLimits,

        /// <summary>
        /// Device is outside the level specification.
        /// </summary>
        OutOfLevel,
        // values read by 004 BusinessLogic
        OutOfRangeToTheTop,
        OutOfRangeToRight,
        OutOfRangeOverLevel,
        OutOfRange,
        InRange,
    }

    /// <summary>
    /// The interface to control the inclinometer.
    /// </summary>
    public interface IInclinometer: IRpcDeviceService, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when the status of the inclinometer has changed.
        /// </summary>
        event EventHandler<DataEventArgs<InclinometerStatus>> StatusChanged;

        /// <summary>
        /// Gets the current hardware status.
        /// </summary>
        InclinometerStatus Status { get; }

        /// <summary>
        /// Sets or gets whether the device is in fast response mode.
        /// The data sampling interval can be defined by SamplingFast property and the fast mode mirrored by 'InFastMode' property.
        /// The normal mode is set by default.
        /// </summary>
        bool InFastMode { get; set; }

        /// <summary>
        /// Gets the level status of the device.
        /// </summary>
        LevelStatus LevelStatus { get; }

        /// <summary>
        /// Gets the current X tilt.
        /// </summary>
        float TiltX { get; }

        /// <summary>
        /// Gets the current Y tilt.
        /// </summary>
        float TiltY { get; }

        /// <summary>
        /// Gets the tilt threshold, indicating the perfectly in level range.
        /// </summary>
        float TiltThresholdPerfectlyInLevel { get; }

        /// <summary>
        /// Gets the tilt threshold, indicating the in level range.
        /// </summary>
        float TiltThresholdInLevel { get; }

        /// <summary>
        /// Gets the tilt threshold, indicating the in legal limits range.
        /// Outside this range the device is out of level.
        /// </summary>
        float TiltThresholdInLegalLimits { get; }
    }
}
