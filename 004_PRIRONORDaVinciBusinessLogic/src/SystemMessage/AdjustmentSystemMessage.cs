/*
 * Represents an adjustment notification whose severity, title and interruptiveness all follow from
 * its AdjustmentSystemMessageType. The constructor stores the type, trigger and an
 * interruptiveness delegate, then derives a severity that stays fixed: Due becomes a Warning and
 * the four failure types become an Error. Description maps each type to a localized title and
 * throws for a type that has none. IsInterruptive defers to the delegate for the failure types at
 * every read, so the same message can stop interrupting later, while Due always interrupts.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// Class for AdjustmentSystemMessage. Implements logic to create message text.
    /// </summary>
    public class AdjustmentSystemMessage : SystemMessage
    {
        #region Fields

        private bool _disposed;
        private readonly AdjustmentTrigger _trigger;
        private readonly AdjustmentSystemMessageType _messageType;
        /// <summary>
        /// Invoked on every read of IsInterruptive for the four failure types and never cached, so
        /// it must be non-null whenever such a type is queried.
        /// </summary>
        private readonly Func<bool> _isErrorInterruptive;

        #endregion

        #region Constructor

        public AdjustmentSystemMessage(AdjustmentTrigger trigger, AdjustmentSystemMessageType messageType, Func<bool> isErrorInterruptive)
        {
            //set instance variables
            _messageType = messageType;
            _trigger = trigger;
            _isErrorInterruptive = isErrorInterruptive;

            //set description by type
            SetSeverity();
        }

        #endregion

        #region SystemMessage Members

        /// <inheritdoc/>
        public override bool IsInterruptive
        {
            get
            {
                switch (MessageType)
                {
                    case AdjustmentSystemMessageType.SystemTolerance:
                    case AdjustmentSystemMessageType.AsFoundFailure:
                    case AdjustmentSystemMessageType.AsLeftFailure:
                    case AdjustmentSystemMessageType.GeneralFailure:
                        // Example: a GeneralFailure message interrupts only while the delegate
                        // returns true at the moment of the query.
                        return _isErrorInterruptive.Invoke();

                    default:
                        // Due, and any type not listed above, always interrupts.
                        return true;
                }
            }
        }

        /// <inheritdoc/>
        public override string Description
        {
            get
            {
                switch (_messageType)
                {
                    case AdjustmentSystemMessageType.Due:
                        return LocalizationHelper.Translate("{PopupAdjustmentNotificationDueTitel}");
                    case AdjustmentSystemMessageType.SystemTolerance:
                        return LocalizationHelper.Translate("{PopupAdjustmentNotificationLimitViolationTitel}");
                    case AdjustmentSystemMessageType.AsFoundFailure:
                        return LocalizationHelper.Translate("{PopupAdjustmentNotificationFailedTestTitel}");
                    case AdjustmentSystemMessageType.AsLeftFailure:
                        // AsFoundFailure and AsLeftFailure share the failed-test title, so only
                        // MessageType, which ToString prefixes, tells them apart.
                        return LocalizationHelper.Translate("{PopupAdjustmentNotificationFailedTestTitel}");
                    case AdjustmentSystemMessageType.GeneralFailure:
                        return LocalizationHelper.Translate("{PopupAdjustmentNotificationGeneralFailureTitel}");
                    default:
                        // Reading Description for a type without a title throws, and so does
                        // ToString, which reads Description.
                        throw new InvalidOperationException(StringHelper.Format("Undefined text for '{0}'", _messageType));
                }
            }
        }

        /// <summary>
        /// Gets the adjustment message type.
        /// </summary>
        public AdjustmentSystemMessageType MessageType { get { return _messageType; } }

        /// <summary>
        /// Gets the adjustment trigger type.
        /// </summary>
        public AdjustmentTrigger Trigger { get { return _trigger; } }

        #endregion

        #region Object Members

        /// <inheritdoc/>
        public override string ToString()
        {
            return MessageType + ": " + Description;
        }

        #endregion

        private void SetSeverity()
        {
            switch (MessageType)
            {
                case AdjustmentSystemMessageType.Due:
                    Severity = SystemMessageSeverity.Warning;
                    break;

                case AdjustmentSystemMessageType.SystemTolerance:
                case AdjustmentSystemMessageType.AsFoundFailure:
                case AdjustmentSystemMessageType.AsLeftFailure:
                case AdjustmentSystemMessageType.GeneralFailure:
                    Severity = SystemMessageSeverity.Error;
                    // Types not listed here leave Severity as it was before this call.
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag only records that managed disposal has run once; this class frees nothing
            // itself, and base.Dispose is called on every call so the base class applies its own
            // handling.
            if (disposing && !_disposed)
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
