using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Shows system messages as pop-ups. Each message becomes a UI job of its kind in the UI job
    /// queue, so pop-ups never overlap other UI jobs; the summary of all messages is a context of
    /// its own in the system message scope.
    /// </summary>
    public class SystemMessageGuiService : ISystemMessageGuiService
    {
        private readonly ISystemMessageService _systemMessageService;
        private readonly INavigationRoot _navigationRoot;
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IUiJobQueue _uiJobQueue;
        private readonly List<SystemMessageUiJob> _jobs = new List<SystemMessageUiJob>();
        private bool _returnToSummary;
        private bool _disposed;

        public SystemMessageGuiService(ISystemMessageService systemMessageService, INavigationRoot navigationRoot, IDaVinciApplication daVinciApplication, IUiJobQueue uiJobQueue)
        {
            _systemMessageService = systemMessageService;
            _navigationRoot = navigationRoot;
            _daVinciApplication = daVinciApplication;
            _uiJobQueue = uiJobQueue;
            _navigationRoot.ContextNavigated += OnContextNavigated;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSummaryShown
        {
            get { return ContextKeys.PopupSystemMessagesSummary.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.SystemMessageContent)); }
        }

        public bool IsSystemMessageShown
        {
            get
            {
                var activeContextKey = _navigationRoot.GetActiveContextKey(ScopeKeys.SystemMessageContent);
                return !string.IsNullOrEmpty(activeContextKey) && !ContextKeys.PopupSystemMessagesSummary.Equals(activeContextKey);
            }
        }

        public void ShowSummary()
        {
            _navigationRoot.NavigateToContext(ScopeKeys.SystemMessageContent, ContextKeys.PopupSystemMessagesSummary);
        }

        public void HideSummary()
        {
            if (IsSummaryShown)
            {
                _navigationRoot.LeaveContext(ScopeKeys.SystemMessageContent);
            }
        }

        /// <summary>
        /// Queues the pop-up of the message; with returnToSummary the summary opens again once the
        /// pop-up is closed. While the terminal is blocked only the block message's pop-up is queued.
        /// </summary>
        public void Show(SystemMessage message, bool returnToSummary)
        {
            if (_disposed)
            {
                return;
            }

            _returnToSummary = returnToSummary;
            HideSummary();
            if (_daVinciApplication.BlockState != BlockState.Unblocked && !(message is BalanceBlockSystemMessage))
            {
                return;
            }

            var job = CreateJob(message);
            _jobs.Add(job);
            job.Finished += OnJobFinished;
            _uiJobQueue.Enqueue(job);
        }

        /// <summary>
        /// Removes all waiting message pop-ups and closes the one shown.
        /// </summary>
        public void CancelSystemMessages()
        {
            foreach (var job in _jobs.ToList())
            {
                _uiJobQueue.Dequeue(job, true);
            }

            _returnToSummary = false;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            CancelSystemMessages();
            _navigationRoot.ContextNavigated -= OnContextNavigated;
        }

        private SystemMessageUiJob CreateJob(SystemMessage message)
        {
            if (message is AdjustmentSystemMessage)
            {
                return new AdjustmentSystemMessageUiJob(message, _navigationRoot, ContextKeys.AdjustmentNotification);
            }

            if (message is CalibrationSystemMessage || message is CalibrationNotificationSystemMessage || message is CalibrationInvalidSystemMessage)
            {
                return new CalibrationSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupCalibrationNotification);
            }

            if (message is RoutineTestSystemMessage)
            {
                return new RoutineTestSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupRoutineTestNotification);
            }

            if (message is IncompatibleDosingHeadSystemMessage)
            {
                return new IncompatibleDosingHeadSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupIncompatibleDosingHeadNotification);
            }

            if (message is BalanceBlockSystemMessage)
            {
                return new BalanceBlockSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupBalanceBlockNotification);
            }

            if (message is TestWeightSystemMessage)
            {
                return new TestWeightSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupTestWeightNotification);
            }

            return new InfoSystemMessageUiJob(message, _navigationRoot, ContextKeys.PopupInfoNotification);
        }

        private void OnJobFinished(object sender, JobFinishedEventArgs e)
        {
            var job = (SystemMessageUiJob)sender;
            job.Finished -= OnJobFinished;
            _jobs.Remove(job);

            if (_returnToSummary && _jobs.Count == 0 && _systemMessageService.SystemMessages.Any())
            {
                _returnToSummary = false;
                ShowSummary();
            }
        }

        private void OnContextNavigated(object sender, NavigatedEventArgs e)
        {
            if (!ScopeKeys.SystemMessageContent.Equals(e.ScopeKey))
            {
                return;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("IsSummaryShown"));
                handler(this, new PropertyChangedEventArgs("IsSystemMessageShown"));
            }
        }

        /// <summary>
        /// The test weight reminder is no info message; its pop-up waits only for what every
        /// message pop-up waits for.
        /// </summary>
        private class TestWeightSystemMessageUiJob : SystemMessageUiJob
        {
            public TestWeightSystemMessageUiJob(SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
                : base(systemMessage, navigationRoot, contextKey)
            {
            }
        }
    }
}
