/*
 * Picks and shows the localized error message box for a failed weight capture.
 * ValidateCapturedWeightAndShowErrorMessage sorts a result by its state and stability into an
 * invalid-weight, instability or generic message. ShowCapturedWeightInvalidWeightErrorMessage maps
 * a net weight status to the overload, underload or generic text. Every shown message goes through
 * ShowErrorMessage, which moves itself onto the GUI worker when called from another thread and
 * picks the LabX or standalone message box service from the application's operation state at the
 * moment of showing.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System;

namespace PRIRONOR.DaVinci.Gui
{
    public class CapturedWeightErrorMessageHandler : ICapturedWeightErrorMessageHandler
    {
        private readonly IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiServiceStandalone;
        private readonly IMessageBoxGuiService _messageBoxGuiServiceLabX;

        private readonly IDaVinciApplication _daVinciApplication;

        public CapturedWeightErrorMessageHandler(IWorker guiWorker, IDaVinciApplication daVinciApplication, IMessageBoxGuiService messageBoxGuiServiceStandalone, IMessageBoxGuiService messageBoxGuiServiceLabX)
        {
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _daVinciApplication = daVinciApplication.ThrowIfNull("daVinciApplication");

            _messageBoxGuiServiceStandalone = messageBoxGuiServiceStandalone.ThrowIfNull("messageBoxGuiServiceStandalone");
            _messageBoxGuiServiceLabX = messageBoxGuiServiceLabX.ThrowIfNull("messageBoxGuiServiceLabX");
        }

        /// <summary>
        /// An Ok result shows nothing. A Failed result is blamed on the weight itself when it was
        /// stable or out of range, and on instability otherwise. Any other state gets the generic
        /// message.
        /// </summary>
        public void ValidateCapturedWeightAndShowErrorMessage(MainResult result, bool isLegalForTrade)
        {
            var resultState = result.Properties.State;
            if (resultState == ResultState.Failed)
            {
                if (result.DisplayWeight.Properties.Stable || IsWeightOutOfRange(result.DisplayWeight))
                {
                    ShowCapturedWeightInvalidWeightErrorMessage(result.DisplayWeight, isLegalForTrade);
                }
                else
                {
                    ShowCapturedWeightInstabilityErrorMessage();
                }
            }
            else if (resultState != ResultState.Ok)
            {
                ShowCapturedWeightErrorMessage();
            }
        }

        private static bool IsWeightOutOfRange(FullWeightSample fullWeightSample)
        {
            // Returns false when there is no net value, so an unstable failed result without one
            // gets the instability message.
            return fullWeightSample.NetValue != null && (fullWeightSample.NetValue.Status == WeightStatus.Overload ||
            fullWeightSample.NetValue.Status == WeightStatus.TypeUnder ||
            fullWeightSample.NetValue.Status == WeightStatus.Underload ||
            fullWeightSample.NetValue.Status == WeightStatus.TypeOver);
        }

        /// <summary>
        /// Startup, Undefined and BelowMinWeight statuses fall through to the generic error message.
        /// Any status not listed throws, so new statuses must be added here.
        /// </summary>
        public void ShowCapturedWeightInvalidWeightErrorMessage(FullWeightSample displayWeight, bool isLegalForTrade)
        {
            var weightStatus = displayWeight.NetValue.Status;

            string invalidReason = null;
            switch (weightStatus)
            {
                case WeightStatus.Overload:
                case WeightStatus.TypeOver:
                    invalidReason = LocalizationHelper.Translate("{CaptureWeightOverloadMessage}");
                    break;
                case WeightStatus.Underload:
                case WeightStatus.TypeUnder:
                    invalidReason = LocalizationHelper.Translate("{CaptureWeightUnderloadMessage}");
                    break;
                case WeightStatus.Startup:
                case WeightStatus.Undefined:
                case WeightStatus.BelowMinWeight:
                    break;
                default:
                    throw new InvalidOperationException("Capture weight failed, unexpected weight status: " + weightStatus);
            }

            // Statuses that set no reason get the generic capture error instead of an empty
            // message box.
            if (!String.IsNullOrEmpty(invalidReason))
            {
                ShowErrorMessage(invalidReason);
            }
            else
            {
                ShowCapturedWeightErrorMessage();
            }
        }

        private void ShowCapturedWeightInstabilityErrorMessage()
        {
            string errorMessage = LocalizationHelper.Translate("{CaptureWeightInstabilityMessage}");
            ShowErrorMessage(errorMessage);
        }

        public void ShowCapturedWeightErrorMessage()
        {
            var errorMessage = LocalizationHelper.Translate("{CaptureWeightErrorMessage}");
            ShowErrorMessage(errorMessage);
        }

        public void ShowErrorMessage(string errorMessage)
        {
            // Off the GUI thread the call queues itself through the GUI worker and returns without
            // showing anything itself; the queued call then takes the direct path once CheckAccess
            // is true.
            if (_guiWorker.CheckAccess() == false)
            {
                _guiWorker.DoTask(() =>
                {
                    ShowErrorMessage(errorMessage);
                });
                return;
            }

            var title = LocalizationHelper.Translate("{CaptureWeightErrorTitle}");
            // Only a Close action is offered and its handler does nothing, so dismissing the box
            // has no further effect here.
            GetMessageBoxGuiService().ShowExtraSmallMessageBox(title, MessageBoxIcon.Critical, null, new[] { Workaction.Close }, errorMessage, wa => { /*Nothing*/});
        }

        private IMessageBoxGuiService GetMessageBoxGuiService()
        {
            // The operation state is read on each show, so a change between messages switches
            // which service displays the next one.
            return IsLabXOperationState ? _messageBoxGuiServiceLabX : _messageBoxGuiServiceStandalone;
        }

        private bool IsLabXOperationState
        {
            get
            {
                return _daVinciApplication.OperationState == OperationState.LabX;
            }
        }
    }
}
