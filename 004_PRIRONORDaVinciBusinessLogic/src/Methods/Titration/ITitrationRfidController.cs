using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Controller for reading and writing rfid tag for titration titer and dosing
    /// </summary>
    public interface ITitrationRfidController
    {
        #region Events

        /// <summary>
        /// Raised whenever State changes. StateTrigger gives the trigger behind the change.
        /// </summary>
        event EventHandler<TitrationRfidControllerStateChangedEventArgs> StateChanged;

        #endregion

        #region Properties

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        RfidTagData DataCache { get; }

        /// <summary>
        /// Current state of the controller
        /// </summary>
        TitrationRfidControllerState State { get; }

        /// <summary>
        /// The trigger behind the transition into the current State.
        /// </summary>
        TitrationRfidControllerStateTrigger StateTrigger { get; }

        /// <summary>
        /// RFID reader type
        /// </summary>
        RfidReaderType Type { get; }

        bool IsInternalReaderAvailable { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Writing and formatting each have their own states in TitrationRfidControllerState, such
        /// as WritingTag, WritingTagFailed and FormattingTag.
        /// </summary>
        void Write(RfidTagData rfidTagData);

        void FormatRfidTag();

        void Cancel();

        void Retry();

        TitrationRfidControllerSnapshot CreateSnapshot();

        #endregion
    }
}
