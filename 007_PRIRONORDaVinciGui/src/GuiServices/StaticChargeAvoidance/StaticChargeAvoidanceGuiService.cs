/*
 * Adapts a static charge avoidance component for the GUI. It forwards detection and removal
 * commands, exposes the component's environment state, failure reason and weighing error, and
 * reacts to the component's two events. Each event handler first re-posts itself to the GUI worker
 * if it runs on another thread, and only then acts. Process state changes drive a single status
 * bar progress entry that has a cancel button. Environment state changes are re-raised as this
 * service's own event. Dispose unsubscribes and drops all references, after which queued handler
 * calls return without doing anything.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance
{
    public class StaticChargeAvoidanceGuiService : IStaticChargeAvoidanceGuiService, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// Id of the status bar progress entry currently shown, with Guid.Empty meaning none is
        /// shown. ShowDetectionProgress and HideDetectionProgress check it so they never add a
        /// second entry or hide one twice.
        /// </summary>
        private Guid _detectionProgressId;
        private IStaticChargeAvoidance _staticChargeAvoidance;
        private IWorker _guiWorker;
        private IStatusBarService _statusBarService;
        private IMessageBoxGuiService _messageBoxGuiService;

        public StaticChargeAvoidanceGuiService(IStaticChargeAvoidance staticChargeAvoidance, IWorker guiWorker,
            IStatusBarService statusBarService, IMessageBoxGuiService messageBoxGuiService)
        {
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _statusBarService = ParameterHelper.ThrowIfNull(statusBarService, "statusBarService");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");

            _staticChargeAvoidance = ParameterHelper.ThrowIfNull(staticChargeAvoidance, "staticChargeAvoidance");
            _staticChargeAvoidance.StateChanged += OnStaticChargeAvoidanceStateChanged;
            staticChargeAvoidance.StaticChargeEnvironmentStateChanged += OnStaticChargeEnvironmentStateChanged;
        }

        public event EventHandler StaticChargeEnvironmentStateChanged;
       
        public StaticChargeEnvironmentState StaticChargeEnvironmentState
        {
            get { return _staticChargeAvoidance.StaticChargeEnvironmentState; }
        }

        public StaticDetectionFailureReason? StaticDetectionFailureReason
        {
            get { return _staticChargeAvoidance.DetectionFailureReason; }
        }

        public Weight ApproximateWeighingErrorInMilligram
        {
            get { return _staticChargeAvoidance.ApproximateWeighingError; }
        }

        public void StartDetection()
        {
            _staticChargeAvoidance.StartDetection();
        }

        public void StartRemoval()
        {
            bool isIonizerPresent = _staticChargeAvoidance.IsAnyIonizerConnected;

            // business logic allows us to remove static charges without ionizers, so show
            // a warning to the user
            if (! isIonizerPresent)
            {
                string message = LocalizationHelper.Translate("{GlobalMessageBoxMessageIonizerNotFound}");

                // The only action offered is Close, and its callback does nothing, so removal is
                // never started on this path.
                _messageBoxGuiService.ShowSmallMessageBox(
                    LocalizationHelper.Translate("{GlobalMessageBoxTitleIonizerNotFound}"),
                    MessageBoxIcon.Warning,
                    null,
                    new List<Workaction> { Workaction.Close },
                    new List<TextArea> { new TextArea(new TextElement(message)) },
                    workaction => { });
            }
            else
            {
                _staticChargeAvoidance.StartRemoval();
            }
        }

        public void StopRemoval()
        {
            _staticChargeAvoidance.StopRemoval();
        }

        private void OnStaticChargeAvoidanceStateChanged(object sender, EventArgs args)
        {
            if (_disposed)
            {
                return;
            }

            // Off the GUI thread, the same handler is queued on the GUI worker with the same
            // arguments and this call returns. The queued call then passes the _disposed check
            // again before updating the status bar.
            if (! _guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnStaticChargeAvoidanceStateChanged(sender, args));
                return;
            }

            UpdateStatusBar();
        }

        private void OnStaticChargeEnvironmentStateChanged(object sender, EventArgs args)
        {
            if (_disposed)
            {
                return;
            }

            if (! _guiWorker.CheckAccess())
            {
                // Uses the same re-posting as the state handler, so subscribers of this service's
                // event are always called on the GUI thread.
                _guiWorker.DoTask(() => OnStaticChargeEnvironmentStateChanged(sender, args));
                return;
            }

            FireStaticChargeAvoidanceStateChanged();
        }

        private void UpdateStatusBar()
        {
            // Running detection and removal share the one progress entry. If the state moves
            // straight from detection to removal, the entry keeps its detection message, because
            // ShowDetectionProgress returns early while an id is stored.
            if (_staticChargeAvoidance.State == StaticChargeAvoidanceState.DetectionProcessRunning)
            {
                var message = LocalizationHelper.Translate("{GlobalStatusBarMessageDetectingStaticCharge}");
                ShowDetectionProgress(message);
            }
            else if (_staticChargeAvoidance.State == StaticChargeAvoidanceState.Removing)
            {
                var message = LocalizationHelper.Translate("{GlobalStatusBarMessageAntistaticAutomation}");
                ShowDetectionProgress(message);
            }
            else
            {
                HideDetectionProgress();
            }
        }

        private void ShowDetectionProgress(string message)
        {
            var alreadyDisplayed = _detectionProgressId != Guid.Empty;
            if (alreadyDisplayed)
            {
                return;
            }

            string cancel = LocalizationHelper.Translate("{GlobalStatusBarButtonTextCancel}");
            // The cancel button calls CancelRunningProcess on the component. The returned id is
            // kept so that a later non-running state can hide this entry.
            _detectionProgressId = _statusBarService.ShowProgress(StatusBarMode.Progress, false, message, cancel, ()=>_staticChargeAvoidance.CancelRunningProcess());
        }

        private void HideDetectionProgress()
        {
            var hidden =  _detectionProgressId == Guid.Empty;
            if (hidden)
            {
                return;
            }

            _statusBarService.Hide(_detectionProgressId);
            // Resetting the id lets the next running state show a fresh entry.
            _detectionProgressId = Guid.Empty;
        }

        private void FireStaticChargeAvoidanceStateChanged()
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler tmp = StaticChargeEnvironmentStateChanged;
            if (tmp != null)
            {
                tmp(this, EventArgs.Empty);
            }
        }

        #region IDisposable pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose call does nothing, and a call with disposing false does nothing.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }
        }

        private void ReleaseResources()
        {
            // Handlers are removed while the field still holds the component, since removing them
            // needs that reference.
            _staticChargeAvoidance.StateChanged -= OnStaticChargeAvoidanceStateChanged;
            _staticChargeAvoidance.StaticChargeEnvironmentStateChanged -= OnStaticChargeEnvironmentStateChanged;
            _staticChargeAvoidance = null;
            _guiWorker = null;
            _statusBarService = null;
            _messageBoxGuiService = null;
        }
        #endregion
    }
}
