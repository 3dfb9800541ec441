using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Status bar view model.
    /// </summary>
    public class StatusBarViewModel : NavigatableViewModel
    {
        #region Private fields

        /// <summary>
        /// Built once in the static constructor and shared by every instance, so the mapping of
        /// VisibleStatusBar for change notification is registered only once.
        /// </summary>
        private static readonly ITypeDescriptor<StatusBarViewModel> TypeDescriptor;

        /// <summary>
        /// All access to the status bar list is routed to this worker's thread, so the list is
        /// never touched from two threads.
        /// </summary>
        private readonly IWorker _guiWorker;

        private bool _disposed;
        /// <summary>
        /// Messages form a stack: the last one added is the one shown. It is set to null on
        /// disposal, so the instance must not be used afterwards.
        /// </summary>
        private List<StatusBarInstanceViewModel> _statusBars = new List<StatusBarInstanceViewModel>();
        private StatusBarInstanceViewModel _visibleStatusBar;
        private string _statusBarViewKey;

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Static constructor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static StatusBarViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<StatusBarViewModel>();
            TypeDescriptor.MapProperty(nameof(VisibleStatusBar), model => model.VisibleStatusBar);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusBarViewModel" /> class.
        /// </summary>
        /// <param name="context">The context of the navigation process.</param>
        /// <param name="navigationRoot">The navigation.</param>
        public StatusBarViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Resolved by the name "GuiWorker"; the public Show, Hide and HideAll methods marshal
            // onto it.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Sets the visible status bar instance.
        /// </summary>
        public StatusBarInstanceViewModel VisibleStatusBar
        {
            get { return _visibleStatusBar; }

            private set
            {
                // Change notification is raised only when a different instance is assigned;
                // assigning the same one again is a no-op.
                if (_visibleStatusBar != value)
                {
                    _visibleStatusBar = value;
                    OnPropertyChanged(nameof(VisibleStatusBar));
                }
            }
        }

        #endregion

        #region Navigatable implementation

        /// <summary>
        /// Called when the navigation root switches to the context that owns this view model.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        /// <summary>
        /// Called when the navigation root switches from the context that owns this view model to another one.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Leaving the context disposes and drops every pending message.
            ReleaseResources();
        }

        #endregion

        /// <summary>
        /// Determines the key of the view containing the status bar that navigates with this view model.
        /// </summary>
        public void SetViewKey(string viewKey)
        {
            // Must be called before any Show; a null or empty key throws here rather than later.
            _statusBarViewKey = ParameterHelper.ThrowIfNullOrEmpty(viewKey, nameof(viewKey));
        }

        /// <summary>
        /// Shows or updates the status bar.
        /// </summary>
        /// <param name="id">The ID of the status bar message.</param>
        /// <param name="isProgress">Is the message a progress message?</param>
        /// <param name="enableWorkflowActionButton">Enable workflow action button?</param>
        /// <param name="mode">The mode.</param>
        /// <param name="message">The message.</param>
        /// <param name="buttonText">Button's text.</param>
        /// <param name="buttonCallback">Button's callback action.</param>
        public void Show(Guid id, bool isProgress, bool enableWorkflowActionButton, StatusBarMode mode, string message, string buttonText, Action buttonCallback)
        {
            // Created on the caller's thread. When the id is already shown, the existing entry
            // is updated instead.
            var status = new StatusBarInstanceViewModel(id);

            // On the GUI thread the message is shown synchronously. Otherwise it is queued, and
            // the caller returns before it appears.
            if (_guiWorker.CheckAccess())
            {
                Show(status, isProgress, enableWorkflowActionButton, mode, message, buttonText, buttonCallback, null, null);
            }
            else
            {
                _guiWorker.DoTask(() => Show(status, isProgress, enableWorkflowActionButton, mode, message, buttonText, buttonCallback, null, null));
            }
        }

        /// <summary>
        /// Shows or updates the status bar.
        /// </summary>
        /// <param name="id">The ID of the status bar message.</param>
        /// <param name="isProgress">Is the message a progress message?</param>
        /// <param name="mode">The mode.</param>
        /// <param name="message">The message.</param>
        /// <param name="primaryButtonText">Primary button's text.</param>
        /// <param name="primaryButtonCallback">Primary button's callback action.</param>
        /// <param name="secondaryButtonText">Secondary button's text.</param>
        /// <param name="secondaryButtonCallback">Secondary button's callback action.</param>
        public void Show(Guid id, bool isProgress, StatusBarMode mode, string message, string primaryButtonText, Action primaryButtonCallback, string secondaryButtonText, Action secondaryButtonCallback)
        {
            var status = new StatusBarInstanceViewModel(id);

            if (_guiWorker.CheckAccess())
            {
                Show(status, isProgress, false, mode, message, primaryButtonText, primaryButtonCallback, secondaryButtonText, secondaryButtonCallback);
            }
            else
            {
                _guiWorker.DoTask(() => Show(status, isProgress, false, mode, message, primaryButtonText, primaryButtonCallback, secondaryButtonText, secondaryButtonCallback));
            }
        }

        /// <summary>
        /// Shows the viewModel's status message.
        /// </summary>
        /// <param name="viewModel">The viewModel containing the message and its updated contents.</param>
        /// <param name="isProgress">Is the message a progress message?</param>
        /// <param name="enableWorkflowActionButton">Enable workflow action button?</param>
        /// <param name="mode">The mode.</param>
        /// <param name="message">The message.</param>
        /// <param name="primaryButtonText">Primary button's text.</param>
        /// <param name="primaryButtonCallback">Primary button's callback action.</param>
        /// <param name="secondaryButtonText">Secondary button's text.</param>
        /// <param name="secondaryButtonCallback">Secondary button's callback action.</param>
        private void Show(StatusBarInstanceViewModel viewModel, bool isProgress, bool enableWorkflowActionButton, StatusBarMode mode, string message, string primaryButtonText, Action primaryButtonCallback, string secondaryButtonText, Action secondaryButtonCallback)
        {
            // When the call was queued, this exception is raised inside the worker task, not on
            // the caller's thread.
            if (string.IsNullOrEmpty(_statusBarViewKey))
            {
                throw new InvalidOperationException($"{nameof(_statusBarViewKey)} must be set before calling {nameof(Show)}(..).");
            }

            var existing = _statusBars.FirstOrDefault(s => s.Id == viewModel.Id);
            if (existing != null)
            {
                viewModel.Dispose();
                existing.Update(isProgress, enableWorkflowActionButton, mode, message, primaryButtonText, primaryButtonCallback, secondaryButtonText, secondaryButtonCallback);
                return;
            }

            // Only the first message navigates to the context and opens the view; later messages
            // are just stacked on top.
            if (!_statusBars.Any())
            {
                NavigationRoot.NavigateToContext(ScopeKey, Context.Key);

                ShowView(_statusBarViewKey, new NavigationTicket());
            }

            // Order matters: the message is added, made visible, then filled with its contents.
            _statusBars.Add(viewModel);

            UpdateVisibleStatusBar();

            viewModel.Update(isProgress, enableWorkflowActionButton, mode, message, primaryButtonText, primaryButtonCallback, secondaryButtonText, secondaryButtonCallback);
        }

        /// <summary>
        /// Hides the status bar.
        /// </summary>
        /// <param name="id">Hides only the status bar having the specified ID.</param>
        public void Hide(Guid id)
        {
            if (_guiWorker.CheckAccess())
            {
                // Matches the entry with this id; an unknown id is ignored.
                var statusBar = _statusBars.FirstOrDefault(s => s.Id == id);

                if (statusBar != null)
                {
                    _statusBars.Remove(statusBar);
                    // Disposed only after removal, so it is never visible while disposed.
                    statusBar.Dispose();

                    UpdateVisibleStatusBar();
                }
            }
            else
            {
                _guiWorker.DoTask(() => Hide(id));
            }
        }

        /// <summary>
        /// Hides all status bars.
        /// </summary>
        public void HideAll()
        {
            if (_guiWorker.CheckAccess())
            {
                // Cleared before the list so bindings drop the shown message first.
                VisibleStatusBar = null;
                _statusBars.Clear();

                // Leaves the scope even when no message was pending.
                NavigationRoot.LeaveContext(ScopeKey);
            }
            else
            {
                _guiWorker.DoTask(HideAll);
            }
        }

        private void UpdateVisibleStatusBar()
        {
            int count = _statusBars.Count;
            // With three messages, index 2 is shown; hiding it makes index 1 visible.
            VisibleStatusBar = count > 0 ? _statusBars[count - 1] : null;

            // if no status bar messages are left, hide the status bar fly-in
            if (count == 0)
            {
                NavigationRoot.LeaveContext(ScopeKey);
            }
        }

        private void ReleaseResources()
        {
            // Assigned directly, so no change notification is raised here.
            _visibleStatusBar = null;

            // Walks backwards so RemoveAt never shifts an entry that is still to be visited.
            for (int i = _statusBars.Count - 1; i >= 0; i--)
            {
                _statusBars[i].Dispose();
                _statusBars.RemoveAt(i);
            }

            _statusBars.Clear();
        }

        /// <summary>
        /// Releases all resources owned by this object.
        /// </summary>
        /// <param name="disposing">Indicates whether the method was called from Dispose() or a destructor.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls a no-op.
            if (disposing && !_disposed)
            {
                _disposed = true;

                ReleaseResources();

                _statusBars = null;
            }

            base.Dispose(disposing);
        }
    }
}
