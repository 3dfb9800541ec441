/*
 * Turns dosing-process failures and related device faults into localized message boxes. Each
 * public method picks a warning or critical icon, an abort reason or system message type, and
 * whether a second text area and a service request button appear. Private helpers build
 * localization keys from the enum names, translate them, and pass the title and text areas to the
 * message box service. Tare failures are handed to the weighing result handler instead. The
 * alibi-busy and persistence warnings use fixed keys in an extra-small box, and button presses
 * come back through a callback that opens the service request box or runs the caller's close
 * action.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
    using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    using AdjustmentState = PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState;

    public class DosingProcessFailureVisualizer : IDosingProcessFailureVisualizer
    {
        /// <summary>
        /// Used only by the tare methods, which hand the adjustment state on rather than building a
        /// message here.
        /// </summary>
        private readonly IWeighingResultHandler _weighingResultHandler;
        private readonly ILocalization _localization;
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        /// <summary>
        /// Each dependency goes through ThrowIfNull with its parameter name before it is stored, so
        /// the rest of the class reads the fields without null checks.
        /// </summary>
        public DosingProcessFailureVisualizer(ILocalization localization, IMessageBoxGuiService messageBoxGuiService, IWeighingResultHandler weighingResultHandler)
        {
            _localization = localization.ThrowIfNull("localization");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _weighingResultHandler = weighingResultHandler.ThrowIfNull("weighingResultHandler");
        }

        public void ShowDosingLiftOverloadCriticalMessage(Action closeAction)
        {
            // No item count is given, so the second area comes from the single key ending in
            // "LiftOverloaded2" rather than numbered items.
            ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason.LiftOverloaded, closeAction: closeAction);
        }

        public void ShowDosingLiftBlockedWarningMessage(Action closeAction)
        {
            // Uses the system message keys instead of the abort reason keys, and goes through
            // ShowTwoAreaSystemInfoMessage, which always adds the service request button.
            ShowTwoAreaSystemInfoMessage(MessageBoxIcon.Warning, InfoSystemMessageType.LiftBlocked, closeAction);
        }

        public void ShowHeadCouplingOperationWarningMessage()
        {
            ShowTwoAreaSystemInfoMessage(MessageBoxIcon.Warning, InfoSystemMessageType.HeadCouplingFailed);
        }

        public void ShowNoVialDetectedCriticalMessage(bool includeTextTryWithInactiveHeightDetect, Action closeAction)
        {
            // The count decides how many numbered second-area items are joined: with true the keys
            // end in "2Item1" and "2Item2", and with false only "2Item1" is shown.
            var indexOfListItemForNoVialDetect = includeTextTryWithInactiveHeightDetect ? 2 : 1;
            ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason.NoVialDetected, indexOfListItemForNoVialDetect, closeAction: closeAction);
        }

        public void ShowPositionNotReachableCriticalMessage(Action closeAction)
        {
            ShowCriticalMessageWithOneArea(DosingProcessAbortReason.DosingPositionNotReachable, closeAction: closeAction);
        }

        public void ShowRfidTagErrorWarningMessage()
        {
            // Two areas plus a service request button, with no close action, so pressing Close
            // only dismisses the box.
            ShowWarningMessageWithTwoAreas(DosingProcessAbortReason.RfidTagError, true);
        }

        public void ShowPowderTooHardCriticalMessage()
        {
            ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason.PowderTooHard);
        }

        public void ShowDosingUnderloadWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.DosingUnderload);
        }

        public void ShowDosingOverloadWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.DosingOverload);
        }

        public void ShowPowderFlowTooLowCriticalMessage()
        {
            ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason.PowderFlowTooLow);
        }

        public void ShowLiquidFlowTooLowCriticalMessage()
        {
            ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason.LiquidFlowTooLow);
        }

        public void ShowCaptureWeightNotStableWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.CaptureWeightNotStable);
        }

        public void ShowCaptureWeightOverloadWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.CaptureWeightOverload);
        }

        public void ShowCaptureWeightUnderloadWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.CaptureWeightUnderload);
        }

        public void ShowCaptureWeightAlibiBusyWarningMessage()
        {
            // Bypasses the key builders and uses fixed keys in an extra-small box with Close as
            // its only button. No callback is passed, so nothing runs here when it closes.
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                _localization.Translate("{GlobalMessageBoxTitleAddResultFailed}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                _localization.Translate("{GlobalMessageBoxMessageAddResultFailedAlibiBusy}"));
        }

        public void ShowCaptureWeightAlibiErrorWarningMessage()
        {
            ShowWarningMessageWithOneArea(DosingProcessAbortReason.CaptureWeightAlibiError);
        }

        public void ShowTareUnderloadWarningMessage()
        {
            // No text is built here; the tare underload state is reported with Application as the
            // initiator, and whatever the handler shows is the result.
            _weighingResultHandler.HandleTareResult(AdjustmentState.Underload, Devices.Loadcell.Initiator.Application);
        }

        public void ShowTareOverloadWarningMessage()
        {
            _weighingResultHandler.HandleTareResult(AdjustmentState.Overload, Devices.Loadcell.Initiator.Application);
        }

        public void ShowTareNegativeGrossWeightWarningMessage()
        {
            _weighingResultHandler.HandleTareResult(AdjustmentState.NegativeGross, Devices.Loadcell.Initiator.Application);
        }

        public void ShowTareTimeoutWarningMessage()
        {
            _weighingResultHandler.HandleTareResult(AdjustmentState.Timeout, Devices.Loadcell.Initiator.Application);
        }

        public void ShowTargetWeightPlusTareWeightExceedsBalanceCapacityWarningMessage()
        {
            // Calls ShowTwoAreaMessage directly with a warning icon, so it gets no service request
            // button and no close action.
            ShowTwoAreaMessage(MessageBoxIcon.Warning, DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity);
        }

        public void ShowCaptureWeightFailedWarningMessage()
        {
            ShowWarningMessageWithTwoAreas(DosingProcessAbortReason.CaptureWeightFailed, true);
        }

        public void ShowPersistenceWarning()
        {
            _messageBoxGuiService.ShowExtraSmallMessageBox(
                _localization.Translate("{GlobalDialogsTransactionErrorMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                _localization.Translate("{GlobalDialogsTransactionErrorMessageBoxMessage}"));
        }

        public void ShowSampleChangerTooStrongResistanceWarningMessage()
        {
            ShowTwoAreaSystemInfoMessage(MessageBoxIcon.Warning, InfoSystemMessageType.SampleChangerTooStrongResistanceError);
        }

        /// <summary>
        /// These wrappers only fix the icon and forward to the one-area or two-area builder,
        /// keeping the public methods to a single call each.
        /// </summary>
        private void ShowWarningMessageWithOneArea(DosingProcessAbortReason reason, bool includeServiceRequestButton = false, Action closeAction = null)
        {
            ShowSingleAreaMessage(MessageBoxIcon.Warning, reason, includeServiceRequestButton, closeAction);
        }

        private void ShowWarningMessageWithTwoAreas(DosingProcessAbortReason reason, bool includeServiceRequestButton, Action closeAction = null)
        {
            ShowTwoAreaMessage(MessageBoxIcon.Warning, reason, includeServiceRequestButton: includeServiceRequestButton, closeAction: closeAction);
        }

        private void ShowCriticalMessageWithOneArea(DosingProcessAbortReason reason, bool includeServiceRequestButton = false, Action closeAction = null)
        {
            ShowSingleAreaMessage(MessageBoxIcon.Critical, reason, includeServiceRequestButton, closeAction);
        }

        /// <summary>
        /// A null numberOfSecondAreaItems means the second area uses one un-numbered key; a value
        /// means that many numbered item keys are joined.
        /// </summary>
        private void ShowCriticalMessageWithTwoAreas(DosingProcessAbortReason reason, int? numberOfSecondAreaItems = null, bool includeServiceRequestButton = false, Action closeAction = null)
        {
            ShowTwoAreaMessage(
                MessageBoxIcon.Critical, reason, numberOfSecondAreaItems, includeServiceRequestButton, closeAction);
        }

        private void ShowSingleAreaMessage(MessageBoxIcon icon, DosingProcessAbortReason reason, bool includeServiceRequestButton, Action closeAction)
        {
            var messageBoxTitle = CreateAbortReasonTitle(reason);
            var abortReasonContent = CreateAbortReasonContentWithOneArea(reason);
            ShowSmallMessageBox(icon, messageBoxTitle, abortReasonContent, includeServiceRequestButton, closeAction);
        }

        private void ShowTwoAreaMessage(MessageBoxIcon icon, DosingProcessAbortReason reason, int? numberOfSecondAreaItems = null, bool includeServiceRequestButton = false, Action closeAction = null)
        {
            var messageBoxTitle = CreateAbortReasonTitle(reason);
            var abortReasonContent = CreateAbortReasonContentWithTwoAreas(reason, numberOfSecondAreaItems);
            ShowSmallMessageBox(icon, messageBoxTitle, abortReasonContent, includeServiceRequestButton, closeAction);
        }

        /// <summary>
        /// The service request button is always requested here, so every message shown through this
        /// path offers it.
        /// </summary>
        private void ShowTwoAreaSystemInfoMessage(MessageBoxIcon icon, InfoSystemMessageType systemMessageType, Action closeAction = null)
        {
            var messageBoxTitle = CreateSystemMessageTitle(systemMessageType);
            var abortReasonContent = CreateSystemMessageContentWithTwoAreas(systemMessageType);
            ShowSmallMessageBox(icon, messageBoxTitle, abortReasonContent, true, closeAction);
        }

        private void ShowSmallMessageBox(MessageBoxIcon icon, string messageBoxTitle, IEnumerable<TextArea> messageBoxContent, bool includeServiceRequestButton, Action closeAction)
        {
            // Close is always the first button, and ServiceRequest is appended after it only when
            // asked for.
            var buttons = new List<Workaction>(new[] { Workaction.Close });
            if (includeServiceRequestButton)
            {
                buttons.Add(Workaction.ServiceRequest);
            }

            _messageBoxGuiService.ShowSmallMessageBox(
                messageBoxTitle,
                icon,
                null,
                buttons,
                messageBoxContent,
                workaction =>
                    {
                        // The callback gets the chosen button. ServiceRequest opens the
                        // contact-info box, and the caller's close action is not run in that case.
                        if (workaction == Workaction.ServiceRequest)
                        {
                            var title = _localization.Translate("{ServiceRequestContactInfoTitle}");
                            _messageBoxGuiService.ShowServiceRequestMessageBox(title, true);
                        }

                        // The close action runs only for Close, and a null close action is
                        // skipped, which is why most callers can leave it out.
                        if (workaction == Workaction.Close && closeAction != null)
                        {
                            closeAction();
                        }
                    });
        }

        private IEnumerable<TextArea> CreateAbortReasonContentWithOneArea(DosingProcessAbortReason abortReason)
        {
            // Example: for DosingUnderload the key becomes
            // "{ProcessAbortReasonMessageBoxContentForDosingUnderload}", with no area suffix
            // because there is only one area.
            var area1MessageKey = "{" + "ProcessAbortReasonMessageBoxContentFor{0}".FormatInvariant(abortReason) + "}";
            var area1Message = _localization.Translate(area1MessageKey);

            return new[]
                       {
                           new TextArea(new TextElement(area1Message))
                       };
        }

        private IEnumerable<TextArea> CreateAbortReasonContentWithTwoAreas(DosingProcessAbortReason abortReason, int? numberOfSecondAreaItems)
        {
            // The first area's key carries the suffix 1, for example
            // "{ProcessAbortReasonMessageBoxContentForPowderTooHard1}".
            var area1MessageKey = "{" + "ProcessAbortReasonMessageBoxContentFor{0}1".FormatInvariant(abortReason) + "}";
            var area1Message = _localization.Translate(area1MessageKey);

            var area2Message = string.Empty;
            // Stays 1 for the un-numbered case and becomes the item count otherwise. It is later
            // passed to Convert.ToUInt16, which throws on values below zero or above 65535.
            var maximumNumberOfElements = 1;

            if (numberOfSecondAreaItems.HasValue)
            {
                maximumNumberOfElements = numberOfSecondAreaItems.Value;
                var numberOfMessages = numberOfSecondAreaItems.Value;
                // Item numbers start at 1 and include the count, so a count of 2 reads "2Item1"
                // then "2Item2". A count of 0 runs no lines and leaves the second area empty.
                for (var itemNumber = 1; itemNumber <= numberOfMessages; itemNumber++)
                {
                    var area2MessageKey = "{" + "ProcessAbortReasonMessageBoxContentFor{0}2Item{1}".FormatInvariant(abortReason, itemNumber) + "}";
                    var area2MessageSingle = _localization.Translate(area2MessageKey);
                    // A newline is added only once text is already present, so lines sit between
                    // items with none before the first. An item that translates to an empty string
                    // adds no separator.
                    if (!string.IsNullOrEmpty(area2Message))
                    {
                        area2Message += Environment.NewLine;
                    }

                    area2Message += area2MessageSingle;
                }
            }
            else
            {
                // Example: for PowderFlowTooLow the key is
                // "{ProcessAbortReasonMessageBoxContentForPowderFlowTooLow2}".
                var area2MessageKey = "{" + "ProcessAbortReasonMessageBoxContentFor{0}2".FormatInvariant(abortReason) + "}";
                area2Message = _localization.Translate(area2MessageKey);
            }

            // Only the second area's TextElement gets the element count; the first area uses the
            // one-argument constructor.
            return new[]
                       {
                           new TextArea(new TextElement(area1Message)),
                           new TextArea(new TextElement(area2Message, Convert.ToUInt16(maximumNumberOfElements)))
                       };
        }

        private string CreateAbortReasonTitle(DosingProcessAbortReason abortReason)
        {
            // Example: for LiftOverloaded the key becomes
            // "{ProcessAbortReasonMessageBoxTitleForLiftOverloaded}", and the same pattern is
            // shared by one-area and two-area messages.
            var titleKey = "{" + "ProcessAbortReasonMessageBoxTitleFor{0}".FormatInvariant(abortReason) + "}";
            return _localization.Translate(titleKey);
        }

        private IEnumerable<TextArea> CreateSystemMessageContentWithTwoAreas(InfoSystemMessageType systemMessageType)
        {
            // Example: for LiftBlocked the two keys are "{SystemMessageDescriptionLiftBlocked}"
            // and "{SystemMessageDescriptionDetailsLiftBlocked}".
            var area1MessageKey = "{" + "SystemMessageDescription{0}".FormatInvariant(systemMessageType) + "}";
            var area1Message = _localization.Translate(area1MessageKey);

            var area2MessageKey = "{" + "SystemMessageDescriptionDetails{0}".FormatInvariant(systemMessageType) + "}";
            var area2Message = _localization.Translate(area2MessageKey);

            // The second area here is given 0 as its TextElement count, whereas the abort reason
            // builder passes 1 or the item count.
            return new[] { new TextArea(new TextElement(area1Message)), new TextArea(new TextElement(area2Message, 0)) };
        }

        private string CreateSystemMessageTitle(InfoSystemMessageType systemMessageType)
        {
            // Example: HeadCouplingFailed gives the title key
            // "{SystemMessageTitleHeadCouplingFailed}".
            var titleKey = "{" + "SystemMessageTitle{0}".FormatInvariant(systemMessageType) + "}";
            return _localization.Translate(titleKey);
        }
    }
}
