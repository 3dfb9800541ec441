using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines an interface to initialize the sample changer.
    /// </summary>
    public interface ISampleChangerInitializer
    {
        /// <summary>
        /// Notifies initialization status changed.
        /// </summary>
        event EventHandler<EventArgs> InitializationStatusChanged;

        /// <summary>
        /// Gets the initialization status.
        /// </summary>
        SampleChangerInitializationStatus InitializationStatus { get; }
    }
}
