/*
 * Turns a list of dosing workflow validation errors into a short-lived status bar notice.
 * ShowValidationErrors runs on the GUI worker and first ends any notice left from an earlier call.
 * If every entry in the list is the same error, it then shows one translated message. Otherwise it
 * shows a generic notice with an info message box, whose text is grouped into task-data,
 * dosing-head and target-weight-calculation sections. A one-shot 3000 ms timer, the close or
 * cancel button, and the next call all end a notice through the same cleanup: it stops the timer,
 * hides the status bar entry and runs the caller's end callback at most once. Whether counts are
 * shown and which section header is used depend on the current task's method, which is read under
 * a service lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    /// <summary>
    /// Holds at most one notice at a time: _statusBarId, _timer and _endCallback describe the
    /// notice currently shown, and every way of ending a notice goes through
    /// CleanupExistingVisualization.
    /// </summary>
    public class DosingValidationErrorVisualizer: IDosingValidationErrorVisualizer
    {
        #region Construction and Destruction

        public DosingValidationErrorVisualizer(
            IWorker guiWorker,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IStatusBarService statusBarService,
            PRIRONOR.DaVinci.Base.Threading.ITimerFactory timerFactory,
            ILocalization localization)
        {
            // Each dependency is null-checked here, so a missing one throws at construction rather
            // than on first use.
            _weighingTaskApplicationFacade = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _guiWorker = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _statusBarService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(statusBarService, "statusBarService");
            _timerFactory = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _localization = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(localization, "localization");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Set on the first Dispose(true); later calls then skip all work.
        /// </summary>
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does anything, and the Disposed flag limits it to one run, which
        /// hides any status bar entry still shown.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !Disposed)
            {
                Disposed = true;
                HideStatusBar();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Either callback may be null. The order is fixed: end the previous notice (which runs its
        /// end callback), store the new end callback, run startCallback, show the new notice, then
        /// start its timer. The list itself must not be null, since Distinct throws on a null
        /// source.
        /// </summary>
        public void ShowValidationErrors(IList<DosingWorkflowValidationError> validationErrors, Action startCallback, Action endCallback)
        {
            // Called off the GUI thread, the whole call is queued on the GUI worker and this call
            // returns without waiting. This way the status bar, timer and callback fields are only
            // touched from that worker on this path.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ShowValidationErrors(validationErrors, startCallback, endCallback));
                return;
            }
        
            // _timer is never reset to null, so every call after the first runs the cleanup. The
            // cleanup hides any notice still shown and invokes the end callback stored by the
            // previous call if it has not run yet.
            if (_timer != null)
            {
                CleanupExistingVisualization();
            }

            // Stored only after the cleanup above has taken and run the previous end callback, so
            // the earlier caller's callback fires first and this one belongs to the new notice.
            _endCallback = endCallback;

            if (startCallback != null) startCallback();

            // A distinct count of 1 means every entry is the same error, e.g.
            // [TargetWeightUndefined, TargetWeightUndefined, TargetWeightUndefined]. An empty list
            // gives 0 and takes the else branch, which shows the notice with an empty message box.
            if(validationErrors.Distinct().Count() == 1)
            {
                // The count is the full list length, so the example above in a task with
                // predefined items reads "<text> (3)". For an ad hoc task, null suppresses the
                // suffix, and CreateErrorMessage adds it only for errors tied to a target value.
                int? errorCount = IsAdhoc ? (int?)null : validationErrors.Count;
                // The close handler runs the same cleanup as the timer, which also stops the timer.
                _statusBarId = _statusBarService.ShowStatus(StatusBarMode.Information, CreateErrorMessage(validationErrors[0], errorCount), _localization.Translate("{GlobalWorkactionClose}"), () => CleanupExistingVisualization());
            }
            else
            {
                // Each builder scans the whole list on its own and returns an empty builder when
                // none of its errors occur. Every error handled by CreateErrorMessage belongs to
                // exactly one of the three sections.
                StringBuilder invalidTaskDataErrorMessage = CreateTaskDataErrorMessages(validationErrors);
                StringBuilder invalidDosingHeadDataErrorMessage = CreateDosingHeadDataErrorMessages(validationErrors);
                StringBuilder invalidTargetWeightCalculationErrorMessage = CreateInvalidTargetWeightCalculationErrorMessages(validationErrors);

                // Only non-empty sections become text areas, so the box holds one to three areas,
                // or none for an empty list.
                var messageElements = new List<TextArea>();

                if (invalidTaskDataErrorMessage.Length > 0)
                {
                    messageElements.Add(new TextArea(new TextElement(invalidTaskDataErrorMessage.ToString(), 1, TextStyle.Normal)));
                }

                if (invalidDosingHeadDataErrorMessage.Length > 0)
                {
                    messageElements.Add(new TextArea(new TextElement(invalidDosingHeadDataErrorMessage.ToString(), 1, TextStyle.Normal)));
                }

                if (invalidTargetWeightCalculationErrorMessage.Length > 0)
                {
                    messageElements.Add(new TextArea(new TextElement(invalidTargetWeightCalculationErrorMessage.ToString(), 1, TextStyle.Normal)));
                }

                // The status bar shows only a generic translated text; the detailed sections
                // appear in the message box opened by the info button. Cancel runs the same
                // cleanup as the timer. The box's Close workaction handler is empty, so closing
                // the box leaves the status entry until the timer fires or cancel is pressed.
                _statusBarId = _statusBarService.ShowStatusWithMessageBox(StatusBarMode.Information,
                    _localization.Translate("{GlobalStatusBarMessageInvalidData}"),
                    _localization.Translate("{GlobalStatusBarButtonTextCancel}"),
                    () => CleanupExistingVisualization(),
                    _localization.Translate("{GlobalStatusBarButtonTextInfo}"),
                    new MessageBoxDefinition("Invalid data", MessageBoxIcon.Warning, messageElements, null, new List<Workaction> { Workaction.Close }, wa => { }));
            }

            // Due in 3000 ms with an infinite period, so it fires once. The timer callback is not
            // assumed to be on the GUI thread, so the cleanup is queued on the GUI worker. The
            // previous timer was already stopped by the cleanup before its reference is replaced
            // here.
            _timer = _timerFactory.CreateTimer(obj => _guiWorker.DoTask(() => CleanupExistingVisualization()), null, 3000, Timeout.Infinite);
        }

       #endregion
        
        #region Private Methods

        /// <summary>
        /// Ends the current notice. For one notice, this can run from the timer, the close or
        /// cancel button, and the next ShowValidationErrors, so every step tolerates repeats:
        /// stopping an already stopped timer has no effect, hiding skips an empty id, and the end
        /// callback is cleared before it runs. It assumes _timer exists, which holds for every
        /// caller, because the buttons and the timer only exist once a notice has been shown.
        /// </summary>
        private void CleanupExistingVisualization()
        {
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            HideStatusBar();
            // The field is cleared before the callback is invoked, so the callback runs once per
            // notice even if the cleanup runs again, including from inside the callback itself.
            var endCallback = _endCallback;
            _endCallback = null;
            if (endCallback != null) endCallback();
        }

        private void HideStatusBar()
        {
            // Guid.Empty marks that no entry is shown. Resetting it after Hide turns any further
            // call into a no-op.
            if (_statusBarId != Guid.Empty)
            {
                _statusBarService.Hide(_statusBarId);
                _statusBarId = Guid.Empty;
            }
        }

        /// <summary>
        /// Maps one error to its translated message for the single-error notice. Only errors tied
        /// to a target value (target weight, solution weight or volume, concentration, dilution
        /// factor, solute weight, molar mass, invalid calculation) get the counter, e.g. occurences
        /// 3 gives " (3)" and null gives nothing. Any value without a case throws
        /// InvalidOperationException, so a new error value needs a case here as well as a place in
        /// one of the section builders.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private string CreateErrorMessage(DosingWorkflowValidationError error, int? occurences)
        {
            string counterSuffix = occurences != null ? " (" + occurences + ")" : string.Empty;

            // ReSharper disable once SwitchStatementMissingSomeCases
            switch(error)
            {
                case DosingWorkflowValidationError.DosingLimitTooLow:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingLimitTooLow}");
                case DosingWorkflowValidationError.DosingPositionUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingPositionUndefined}");
                case DosingWorkflowValidationError.InsufficientRemainingQuantity:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInsufficientRemainingQuantity}");
                case DosingWorkflowValidationError.SubstanceDoesNotMatch:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceNotMatching}");
                case DosingWorkflowValidationError.SubstanceExpired:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceExpired}");
                case DosingWorkflowValidationError.TargetWeightUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.LiquidToleranceProfileMissing:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissing}");
                case DosingWorkflowValidationError.VialDetectPositionUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorVialDetectPositionUndefined}");
                case DosingWorkflowValidationError.TargetWeightSolutionUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSolutionUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.TargetVolumeSolutionUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionExceedsBalanceCapacity}") + counterSuffix;
                case DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionBelowMinimumValue}") + counterSuffix;
                case DosingWorkflowValidationError.TargetConcentrationUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetConcentrationUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.DilutionFactorSolutionUndefinedErrorMessage:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorDilutionFactorUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.TargetWeightSoluteTooLow:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSoluteTooLow}") + counterSuffix;
                case DosingWorkflowValidationError.MolarMassSolutionUndefinedErrorMessage:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassUndefined}") + counterSuffix;
                case DosingWorkflowValidationError.InvalidTargetWeightCalculationErrorMessage:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidTargetWeightCalculationHeader}") + counterSuffix;
                case DosingWorkflowValidationError.InitialSolutionConcentrationUndefined:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInitialSolutionConcentrationUndefined}");
                case DosingWorkflowValidationError.RfidMolarMassSolutionUndefinedErrorMessage:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassOnRfidUndefined}");
                case DosingWorkflowValidationError.RfidDensitySolutionUndefinedErrorMessage:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorDensityOnRfidUndefined}");
                case DosingWorkflowValidationError.InvalidDosingHeadData:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadData}");
                case DosingWorkflowValidationError.IncompatibleDataVersion:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorIncompatibleDataVersion}");
                case DosingWorkflowValidationError.CorruptDosingHeadData:
                    return _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorCorruptDosingHeadData}");
                case DosingWorkflowValidationError.SampleChangerNoPumpFound:
                    return _localization.Translate("{SampleChangerWorkflowStartValidationErrorPumpNotFound}");
                default: throw new InvalidOperationException(Spectra.BaseFramework.StringHelper.Format("Unknown error: {0}", error));
            }
        }

        /// <summary>
        /// Builds the dosing-head section: a header, then one "- " line for each dosing-head error
        /// present, in the fixed order of the checks below and not in list order. Presence is
        /// tested with Contains, so duplicates appear once and carry no count.
        /// </summary>
        private StringBuilder CreateDosingHeadDataErrorMessages(IList<DosingWorkflowValidationError> errors)
        {
            StringBuilder invalidDosingHeadDataErrorMessage = new StringBuilder();

            // This is the first check, so the builder is always empty here and the header is
            // appended directly instead of through the helper.
            if (errors.Contains(DosingWorkflowValidationError.SubstanceDoesNotMatch))
            {
                invalidDosingHeadDataErrorMessage.AppendLine(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadDataHeader}"));
                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceNotMatching}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.SubstanceExpired))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorSubstanceExpired}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.InsufficientRemainingQuantity))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInsufficientRemainingQuantity}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.DosingLimitTooLow))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingLimitTooLow}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.InvalidDosingHeadData))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadData}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.IncompatibleDataVersion))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorIncompatibleDataVersion}"));
            }

            if (errors.Contains(DosingWorkflowValidationError.CorruptDosingHeadData))
            {
                AddInvalidDosingHeadDataHeaderIfNecessary(invalidDosingHeadDataErrorMessage);

                invalidDosingHeadDataErrorMessage.Append("- ");
                invalidDosingHeadDataErrorMessage.Append(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorCorruptDosingHeadData}"));
            }
     
            return invalidDosingHeadDataErrorMessage;
        }

        /// <summary>
        /// Before the first entry it writes the header and a line break (AppendLine uses
        /// Environment.NewLine). Before each later entry it writes "\n", so every entry gets its
        /// own line. For example, two errors give the header, a line break, then "- A\n- B".
        /// Entries are written without a trailing break, so no section ends with an empty line.
        /// </summary>
        private void AddInvalidDosingHeadDataHeaderIfNecessary(StringBuilder invalidDosingHeadDataErrorMessage)
        {
            if (invalidDosingHeadDataErrorMessage.Length == 0)
            {
                invalidDosingHeadDataErrorMessage.AppendLine(_localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDosingHeadDataHeader}"));
            }
            else
            {
                invalidDosingHeadDataErrorMessage.Append("\n");
            }
        }

        /// <summary>
        /// Builds the task-data section in a fixed order. Errors tied to a target value are counted
        /// and show their count when the task is not ad hoc; the others are presence checks with no
        /// suffix. IsAdhoc is read once into a local, so the header choice and every suffix use the
        /// same value.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private StringBuilder CreateTaskDataErrorMessages(IList<DosingWorkflowValidationError> errors)
        {
            var invalidTaskDataErrorMessage = new StringBuilder();

            bool isAdhoc = IsAdhoc;
            // For example, two TargetWeightUndefined entries in a task with predefined items give
            // "- <text> (2)".
            var occurencesTargetWeightError = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetWeightUndefined));
            if (occurencesTargetWeightError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightUndefined}",
                    isAdhoc,
                    occurencesTargetWeightError);
            }

            if (errors.Contains(DosingWorkflowValidationError.VialDetectPositionUndefined))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorVialDetectPositionUndefined}", 
                    isAdhoc);
            }

            if (errors.Contains(DosingWorkflowValidationError.DosingPositionUndefined))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorDosingPositionUndefined}", 
                    isAdhoc);
            }

            if (errors.Contains(DosingWorkflowValidationError.LiquidToleranceProfileMissing))
            {
                // Uses the key variant with an explanation, unlike the single-error message in
                // CreateErrorMessage.
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorLiquidToleranceProfileMissingWithExplanation}", 
                    isAdhoc);
            }

            var occurencesTargetWeightSolutionError = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetWeightSolutionUndefined));
            if (occurencesTargetWeightSolutionError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSolutionUndefined}", 
                    isAdhoc,
                    occurencesTargetWeightSolutionError);
            }

            var occurcencesTargetVolumeSolutionError = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetVolumeSolutionUndefined));
            if (occurcencesTargetVolumeSolutionError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionUndefined}", 
                    isAdhoc,
                    occurcencesTargetVolumeSolutionError);
            }

            var occurencesTargetVolumeSolutionExceedsBalanceCapacity = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetVolumeSolutionExceedsBalanceCapacity));
            if (occurencesTargetVolumeSolutionExceedsBalanceCapacity > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionExceedsBalanceCapacity}",
                    isAdhoc,
                    occurencesTargetVolumeSolutionExceedsBalanceCapacity);
            }

            var occurencesTargetVolumeSolutionBelowMinimumValue = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetVolumeSolutionBelowMinimumValue));
            if (occurencesTargetVolumeSolutionBelowMinimumValue > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetVolumeSolutionBelowMinimumValue}",
                    isAdhoc,
                    occurencesTargetVolumeSolutionBelowMinimumValue);
            }

            var occurcencesTargetConcentrationError = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetConcentrationUndefined));
            if (occurcencesTargetConcentrationError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetConcentrationUndefined}", 
                    isAdhoc,
                    occurcencesTargetConcentrationError);
            }

            var occurcencesDilutionFactorError = errors.Count(error => error.Equals(DosingWorkflowValidationError.DilutionFactorSolutionUndefinedErrorMessage));
            if (occurcencesDilutionFactorError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorDilutionFactorUndefined}", 
                    isAdhoc,
                    occurcencesDilutionFactorError);
            }

            var occurcencesMinTargetWeightError = errors.Count(error => error.Equals(DosingWorkflowValidationError.TargetWeightSoluteTooLow));
            if (occurcencesMinTargetWeightError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorTargetWeightSoluteTooLow}",
                    isAdhoc,
                    occurcencesMinTargetWeightError);
            }

            var occurcencesMolarMassError = errors.Count(error => error.Equals(DosingWorkflowValidationError.MolarMassSolutionUndefinedErrorMessage));
            if(occurcencesMolarMassError > 0)
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassUndefined}", 
                    isAdhoc,
                    occurcencesMolarMassError);
            }

            if (errors.Contains(DosingWorkflowValidationError.InitialSolutionConcentrationUndefined))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorInitialSolutionConcentrationUndefined}", 
                    isAdhoc);
            }
            
            if (errors.Contains(DosingWorkflowValidationError.RfidMolarMassSolutionUndefinedErrorMessage))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorMolarMassOnRfidUndefined}", 
                    isAdhoc);
            }

            if (errors.Contains(DosingWorkflowValidationError.RfidDensitySolutionUndefinedErrorMessage))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, 
                    "{AutomatedDosingWeighingItemWorkflowStartValidationErrorDensityOnRfidUndefined}", 
                    isAdhoc);
            }

            // This entry also uses the variant with an explanation, unlike the single-error
            // message.
            if(errors.Contains(DosingWorkflowValidationError.SampleChangerNoPumpFound))
            {
                AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage,
                    "{SampleChangerWorkflowStartValidationErrorPumpNotFoundWithExplanation}",
                    isAdhoc);
            }

            return invalidTaskDataErrorMessage;
        }  

        /// <summary>
        /// Ad hoc gives an empty string; otherwise the count in parentheses, e.g. (false, 4) gives
        /// " (4)".
        /// </summary>
        private static String GetCounterSuffix(bool isAdhoc, int count)
        {
            string counterSuffix = isAdhoc ? string.Empty : " (" + count + ")";
            return counterSuffix;
        }

        /// <summary>
        /// Passes a null count, which means no suffix at all, whatever isAdhoc is.
        /// </summary>
        private void AddTaskDataErrorMessageEntry(StringBuilder invalidTaskDataErrorMessage, string messageKey, bool isAdhoc)
        {
            AddTaskDataErrorMessageEntry(invalidTaskDataErrorMessage, messageKey, isAdhoc, null);
        }

        private void AddTaskDataErrorMessageEntry(StringBuilder invalidTaskDataErrorMessage, string messageKey, bool isAdhoc, int? messageCount)
        {
            var messageElementText = _localization.Translate(messageKey);
            // A suffix is added only when a count was passed and the task is not ad hoc.
            messageElementText += messageCount != null ? GetCounterSuffix(isAdhoc, messageCount.Value) : string.Empty;

            // The header or separator has to come before the "- " marker, so that the first entry
            // follows the header line and later entries start on new lines.
            AddInvalidTaskDataHeaderIfNecessary(invalidTaskDataErrorMessage, isAdhoc);

            invalidTaskDataErrorMessage.Append("- ");
            invalidTaskDataErrorMessage.Append(messageElementText);
        }

        /// <summary>
        /// The header is picked only for the first entry. Ad hoc wins over the sample changer
        /// check, which wins over the combined item-or-templates header. For example, a method with
        /// predefined items and an available sample changer gets the templates header.
        /// </summary>
        private void AddInvalidTaskDataHeaderIfNecessary(StringBuilder invalidTaskDataErrorMessage, bool isAdhoc)
        {
            if (invalidTaskDataErrorMessage.Length == 0)
            {
                string dataHeaderKey;
                if (isAdhoc)
                {
                    dataHeaderKey = "{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemHeader}";
                }
                else if (IsSampleChangerWorkflow)
                {
                    dataHeaderKey = "{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataTemplatesHeader}";
                }
                else
                {
                    dataHeaderKey = "{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidDataItemOrTemplatesHeader}";
                }

                invalidTaskDataErrorMessage.AppendLine(_localization.Translate(dataHeaderKey));
            }
            else
            {
                invalidTaskDataErrorMessage.Append("\n");
            }
        }
    
         /// <summary>
         /// This section holds at most one entry: the header plus the calculated-concentration
         /// line, with the count of InvalidTargetWeightCalculationErrorMessage entries. For
         /// example, two entries in a task with predefined items give "- &lt;text&gt; (2)". With
         /// only one possible entry, the header and entry are written directly, without the helper.
         /// </summary>
         private StringBuilder CreateInvalidTargetWeightCalculationErrorMessages(IList<DosingWorkflowValidationError> errors)
        {
            StringBuilder calculatedTargetWeightErrorMessage = new StringBuilder();

            bool isAdhoc = IsAdhoc;
            var occurencesInvalidTargetWeightCalculationError = errors.Count(error => error.Equals(DosingWorkflowValidationError.InvalidTargetWeightCalculationErrorMessage));
            if (occurencesInvalidTargetWeightCalculationError > 0)
            {
                var invalidCalculationHeaderMsg = _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidTargetWeightCalculationHeader}");
                var invalidCalculatedConcentrationMsg = _localization.Translate("{AutomatedDosingWeighingItemWorkflowStartValidationErrorInvalidCalculatedConcentrationMessage}");
                var counterSuffix = GetCounterSuffix(isAdhoc, occurencesInvalidTargetWeightCalculationError);
                calculatedTargetWeightErrorMessage.AppendLine(invalidCalculationHeaderMsg);
                calculatedTargetWeightErrorMessage.Append("- ");
                calculatedTargetWeightErrorMessage.Append(invalidCalculatedConcentrationMsg);
                calculatedTargetWeightErrorMessage.Append(counterSuffix);
            }

            return calculatedTargetWeightErrorMessage;
        }

        /// <summary>
        /// True when the current task has no method or its method does not use predefined items.
        /// Each read takes ServiceLock while reading CurrentTask and its Method, so the builders
        /// cache the value in a local instead of reading it per entry.
        /// </summary>
        private bool IsAdhoc
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    var currentTaskMethod = _weighingTaskApplicationFacade.CurrentTask.Method;
                    return (currentTaskMethod == null || !currentTaskMethod.PredefinedItems);
                }
            }
        }

        /// <summary>
        /// True only when the current method implements ISampleChangerSettings and reports the
        /// sample changer as available; any other method type gives false.
        /// </summary>
        private bool IsSampleChangerWorkflow
        {
            get
            {
                using(new LockScope(ServiceLock.Instance))
                {
                    var method = _weighingTaskApplicationFacade.CurrentTask.Method as ISampleChangerSettings;
                    return method != null && method.IsSampleChangerAvailable;
                }
            }
        }

        #endregion

        #region Private Fields

        private readonly PRIRONOR.DaVinci.Base.Threading.ITimerFactory _timerFactory;
        private readonly IWorker _guiWorker;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IStatusBarService _statusBarService;
        private readonly ILocalization _localization;

        /// <summary>
        /// Id returned by the status bar service for the entry shown; Guid.Empty when none is
        /// shown.
        /// </summary>
        private Guid _statusBarId;
        /// <summary>
        /// Null until the first ShowValidationErrors; after that it holds the timer of the most
        /// recent notice.
        /// </summary>
        private PRIRONOR.DaVinci.Base.Threading.ITimer _timer;
        /// <summary>
        /// End callback of the notice currently shown; null once it has run, or when the caller
        /// passed none.
        /// </summary>
        private Action _endCallback;

        #endregion
    }
}
