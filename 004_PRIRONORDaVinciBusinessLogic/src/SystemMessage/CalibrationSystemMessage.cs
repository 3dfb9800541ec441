/*
 * Forms the shared base for calibration messages, where one CalibrationSystemMessageType decides
 * severity and interruptiveness. The constructor maps Reminder to Information, Expired to Warning
 * and Block to Error, and it rejects any other type. An Expired message interrupts until a caller
 * sets IsConfirmed. A Block message interrupts only while the application reports it is unblocked,
 * and only a Block message may use BlockConfirmed.
 */
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// The basis class for calibration system messages
    /// </summary>
    public abstract class CalibrationSystemMessage : SystemMessage
    {
        /// <summary>
        /// Backing field for BlockConfirmed; it is reachable only on Block messages.
        /// </summary>
        private bool _blockConfirmed;

        protected CalibrationSystemMessage(CalibrationSystemMessageType type)
        {
            switch (type)
            {
                case CalibrationSystemMessageType.Reminder:
                    Severity = SystemMessageSeverity.Information;
                    break;
                case CalibrationSystemMessageType.Expired:
                    Severity = SystemMessageSeverity.Warning;
                    break;
                case CalibrationSystemMessageType.Block:
                    Severity = SystemMessageSeverity.Error;
                    break;
                default:
                    // An unsupported type throws before MessageType is assigned, so no instance
                    // exists with a type outside these three.
                    throw new System.NotSupportedException(StringHelper.Format("Not supported calibration system message type: {0}", type));
            }

            MessageType = type;
        }

        #region SystemMessage Members
        
        public override bool IsInterruptive
        {
            get
            {
                if (MessageType == CalibrationSystemMessageType.Expired)
                {
                    // An Expired message stops interrupting once a caller sets IsConfirmed to
                    // true.
                    return !IsConfirmed;
                }

                // Reminder falls through to false. For Block, the application's BlockState is
                // fetched through the service locator on each read, so the message interrupts
                // before the application is blocked and stops interrupting once it is.
                return MessageType == CalibrationSystemMessageType.Block && ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState == BlockState.Unblocked;
            }
        }

        public override string Description
        {
            get { return LocalizationHelper.Translate("{SystemMessageTitleCalibration}"); }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether the block is confirmed.
        /// </summary>
        /// <remarks>
        /// This flag is used only for calibration block messages. 
        /// </remarks>
        public bool BlockConfirmed
        {
            get
            {
                // On Reminder or Expired messages, both the getter and the setter throw
                // InvalidOperationException, so the flag exists only for Block messages.
                EnsureBlockType();

                return _blockConfirmed;
            }

            set
            {
                EnsureBlockType();

                _blockConfirmed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this expiration has been confirmed.
        /// </summary>
        public bool IsConfirmed { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public CalibrationSystemMessageType MessageType { get; private set; }

        private void EnsureBlockType()
        {
            if (MessageType != CalibrationSystemMessageType.Block)
            {
                throw new System.InvalidOperationException("Functionality only available for relevant calibration system messages");
            }
        }
    }
}
