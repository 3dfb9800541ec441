/*
 * Shows the progress of a dosing process as one status bar entry with a cancel button, and asks
 * the user how to go on when static charge detection interrupts dosing. Each Visualize method
 * either shows a new status bar for a localization key or removes the current one. The ID and
 * untranslated key of the current bar are shared state kept under one lock, while status bar
 * service calls run outside it. The static charge dialog hides the bar but keeps that state, so
 * its callback can show the same message again after running the continue or cancel action.
 */
using System;
using System.Collections.Generic;
using System.Resources;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    public class DosingProcessStepVisualizer : IDosingProcessStepVisualizer
    {
        private readonly IStatusBarService _statusBarService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;
        /// <summary>
        /// Called from the cancel button of every status bar this class shows.
        /// </summary>
        private readonly Action _cancelProcess;
        /// <summary>
        /// Called from the static charge dialog: this one for the DestructiveYes answer, the next
        /// one for any other answer.
        /// </summary>
        private readonly Action _continueWithStaticCharge;
        private readonly Action _cancelAfterStaticCharge;
        /// <summary>
        /// Forwarded as is to every status bar this class shows.
        /// </summary>
        private readonly bool _isSampleChangerAvailable;

        /// <summary>
        /// Guards the ID and message pair below so they are read and written together.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// ID of the shown status bar, or null once it was removed; the static charge dialog hides
        /// the bar without clearing it.
        /// </summary>
        private Guid? _currentStatusBar;
        /// <summary>
        /// Untranslated localization key of that bar, translated again each time it is shown; empty
        /// after RemoveStatusBar.
        /// </summary>
        private string _currentStatusBarMessage;

        public DosingProcessStepVisualizer(IStatusBarService statusBarService,
                                           IMessageBoxGuiService messageBoxGuiService,
                                           ILocalization localization,
                                           Action cancelProcess,
                                           Action continueWithStaticCharge,
                                           Action cancelAfterStaticCharge,
                                           bool isSampleChangerAvailable)
        {
            // Each service and action must be non-null; the flag may be either value.
            _statusBarService = ParameterHelper.ThrowIfNull(statusBarService, "statusBarService");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _cancelProcess = ParameterHelper.ThrowIfNull(cancelProcess, "cancelProcess");
            _continueWithStaticCharge = ParameterHelper.ThrowIfNull(continueWithStaticCharge, "ignoreStaticCharge");
            _cancelAfterStaticCharge = ParameterHelper.ThrowIfNull(cancelAfterStaticCharge, "cancelAfterStaticCharge");

            _isSampleChangerAvailable = isSampleChangerAvailable;
        }

        public void VisualizePreparing()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageDosingPreparation}");
        }

        public void VisualizeDetectingStaticCharge()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageElectrostaticDetecting}");
        }

        public void VisualizeWaitingForStaticChargeDetectionHandling(DosingProcessInterruptionReason dosingProcessInterruptionReason)
        {
            // Hidden before the switch, so an unknown reason throws NotSupportedException with the
            // bar already gone.
            HideStatusBar(_currentStatusBar);

            string titleKey;
            List<string> messsageKeys = new List<string>();
            // Each reason gives one title key and one or two message keys; the two electrode cases
            // put a shared prefix area before the upper or lower text.
            switch (dosingProcessInterruptionReason)
            {
                case DosingProcessInterruptionReason.ElectrostaticDetectionUnknown:
                    titleKey = "{GlobalMessageBoxMessageElectrostaticDetectionStateIsUnknown}";
                    messsageKeys.Add("{GlobalMessageBoxMessageExecuteElectrostaticDetection}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionError:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionError}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecuted}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionPositive:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticChargeDetected}";
                    messsageKeys.Add("{GlobalMessageBoxMessageAddInvalidResultOrNeutralizeElectrostaticCharge}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionWeightChangeWhileMeasuring:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionError}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedUnstable}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionElectrodeFastUpper:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionError}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix}");
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeUpper}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionElectrodeFastLower:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionError}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodePrefix}");
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedElectrodeLower}");
                    break;
                case DosingProcessInterruptionReason.ElectrostaticDetectionNotSupportedWithSmartSample:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionNotWithSmartSample}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionNotSupportedWithSmartSample}");
                    break;
                case DosingProcessInterruptionReason.Unknown:
                    titleKey = "{GlobalMessageBoxTitleElectrostaticDetectionError}";
                    messsageKeys.Add("{GlobalMessageBoxMessageElectrostaticDetectionCanNotBeExecutedError}");
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value '{0}' of '{1}' is not known.", dosingProcessInterruptionReason, typeof(DosingProcessInterruptionReason)));
            }

            // Example: ElectrostaticDetectionElectrodeFastUpper gives the prefix and upper areas,
            // and the invalid result area added below makes three.
            List<TextArea> messageAreaList = new List<TextArea>();
            foreach (string messageKey in messsageKeys)
            {
                TextArea textArea = new TextArea(new TextElement(_localization.Translate(messageKey)));
                messageAreaList.Add(textArea);
            }

            // Always appended last and styled as destructive, matching the DestructiveYes button
            // that continues with an invalid result.
            TextArea invalidResultArea = new TextArea(new TextElement(_localization.Translate("{GlobalMessageBoxMessageAddInvalidResult}"), textStyle: TextStyle.Destructive));
            messageAreaList.Add(invalidResultArea);
            _messageBoxGuiService.ShowSmallMessageBox(_localization.Translate(titleKey),
                                                      MessageBoxIcon.Critical,
                                                      Workaction.DestructiveYes,
                                                      new List<Workaction>() { Workaction.No },
                                                      messageAreaList,

                                                      (workaction) =>
                                                      {
                                                          // Any answer other than DestructiveYes, not just No,
                                                          // runs the cancel action.
                                                          if (workaction == Workaction.DestructiveYes)
                                                          {
                                                              _continueWithStaticCharge();
                                                          }
                                                          else
                                                          {
                                                              _cancelAfterStaticCharge();
                                                          }
                                                          // Runs after either action and reshows the message
                                                          // held before the dialog.
                                                          ShowPreviousStatusBar();
                                                      });
        }

        /// <summary>
        /// Reads only the message under the lock and shows it again through ShowStatusBarProgress,
        /// whose new bar then replaces the stored ID; after RemoveStatusBar the message is empty
        /// and nothing is shown.
        /// </summary>
        private void ShowPreviousStatusBar()
        {
            string currentStatusBarMessage;
            lock(_lock)
            {
                currentStatusBarMessage = _currentStatusBarMessage;
            }

            if(!string.IsNullOrEmpty(currentStatusBarMessage))
            {
                ShowStatusBarProgress(currentStatusBarMessage);
            }
        }

        public void VisualizeTaring()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageTaring}");
        }

        public void VisualizeDosing()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageDosing}");
        }

        public void VisualizeCompletingWhenPausing()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageCompletingDosingProcessBeforePausing}");
        }

        public void VisualizeCapturingWeight()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageCapturingStableWeight}");
        }

        public void VisualizeFinishingDosing()
        {
            ShowStatusBarProgress(@"{GlobalStatusBarMessageResultAdded}");
        }

        public void VisualizeProcessNotRunning()
        {
            RemoveStatusBar();
        }

        /// <summary>
        /// Takes and clears the ID and message under the lock, then hides the bar outside it; with
        /// no bar stored the ID is null and HideStatusBar does nothing.
        /// </summary>
        private void RemoveStatusBar()
        {
            Guid? statusBarId;
            lock (_lock)
            {
                statusBarId = _currentStatusBar;
                _currentStatusBar = null;
                _currentStatusBarMessage = string.Empty;
            }

            HideStatusBar(statusBarId);
        }

        /// <summary>
        /// The adjustment gets no bar of its own; the bar is removed as when the process stops.
        /// </summary>
        public void VisualizeInternalAdjustmentRunning()
        {
            RemoveStatusBar();
        }

        /// <summary>
        /// The new bar is shown before the old one is hidden, and the ID and message are swapped
        /// under the lock, so each call hides only the bar it replaced.
        /// </summary>
        private void ShowStatusBarProgress(string statusBarMessage)
        {
            Guid newStatusBar = _statusBarService.ShowProgress(StatusBarMode.Progress, _isSampleChangerAvailable, _localization.Translate(statusBarMessage), _localization.Translate(@"{GlobalStatusBarButtonTextCancel}"), delegate
            {
                // Goes through this same method, so the canceling bar replaces the current one and
                // carries its own cancel button before the cancel action runs.
                ShowStatusBarProgress(@"{GlobalStatusBarMessageCanceling}");
                _cancelProcess();
            });

            Guid? currentStatusBar;
            lock (_lock)
            {
                currentStatusBar = _currentStatusBar;
                _currentStatusBar = newStatusBar;
                _currentStatusBarMessage = statusBarMessage;
            }

            HideStatusBar(currentStatusBar);
        }

        private void HideStatusBar(Guid? statusBarId)
        {
            // A null ID means no bar is stored, so nothing is hidden.
            if (statusBarId.HasValue)
            {
                _statusBarService.Hide(statusBarId.Value);
            }
        }
    }
}
