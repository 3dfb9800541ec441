/*
 * Runs the method settings overlay as a GUI operation registered with the operation controller. A
 * start request stores the method and target area, creates one GuiOperation on the "GuiWorker"
 * sync worker the first time, and starts it. The operation's start handler then navigates the
 * overlay to the settings context and selects the requested area under a busy indicator. The
 * overlay closes through finish (apply after validation), a cancel request (discard, asking first
 * when there are edits), or the controller's cancel handler, which may offer to apply. Public
 * entry points must run on the UI thread, and controller notifications are moved to the dispatcher
 * and re-raised as PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Action = System.Action;

namespace PRIRONOR.DaVinci.Gui
{
    public class MethodSettingsService : IMethodSettingsService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Overwritten by each start request and read only later, when the operation actually
        /// starts, so the most recent request decides the area shown.
        /// </summary>
        private MethodSettingsArea _areaToShow;
        private readonly IOperationControllerGuiService _operationControllerGuiService;
        private readonly INavigationRoot _navigationRoot;
        private readonly IBusyIndicatorService _busyIndicatorService;

        /// <summary>
        /// Created on the first start request and reused for every later start, stop and membership
        /// check.
        /// </summary>
        private GuiOperation _guiOperation;
        private IWeighingMethod _method;
        /// <summary>
        /// Resolved once from the navigation root and then cached for all later shows.
        /// </summary>
        private MethodSettingsViewModel _viewModel;

        public MethodSettingsService(IOperationControllerGuiService operationControllerGuiService,
            INavigationRoot navigationRoot, IBusyIndicatorService busyIndicatorService)
        {
            _busyIndicatorService = ParameterHelper.ThrowIfNull(busyIndicatorService, "busyIndicatorService");
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _operationControllerGuiService = ParameterHelper.ThrowIfNull(operationControllerGuiService, "operationControllerGuiService");
            // Removed again in Dispose(bool).
            _operationControllerGuiService.RunningOperationsChanged += OnOperationControllerRunningOperationsChanged;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private bool HasNoChanges
        {
            // Also true before the overlay has ever been shown, so a cancel at that point skips
            // every dialog.
            get { return _viewModel == null || !_viewModel.HasChanged; }
        }

        public void RequestStartShowSettingsOperation(IWeighingMethod method)
        {
            RequestStartShowSettingsOperation(method, MethodSettingsArea.DefaultArea);
        }

        public void RequestStartShowSettingsOperation(IWeighingMethod method, MethodSettingsArea areaToShow)
        {
            // Stored for OnOperationStart, which runs only when the controller starts the
            // operation.
            _method = method;
            _areaToShow = areaToShow;

            CheckUiThread();

            if (_guiOperation == null)
            {
                _guiOperation = new GuiOperation(((IInstanceProvider)ServiceLocator.Default).GetInstance<ISyncWorker>("GuiWorker"), CancelGuiOperationHandler)
                {
                    StartHandlerAsync = OnOperationStart
                };
            }

            _operationControllerGuiService.Start(_guiOperation, true);
        }

        public void RequestCancelShowSettingsOperation()
        {
            CheckUiThread();

            // Without edits the overlay closes at once; otherwise only a destructive accept closes
            // it, and any other answer leaves the overlay and the operation running.
            if (HasNoChanges)
            {
                HideSettings(false, () => _guiOperation.Stop());
            }
            else
            {
                GlobalDialogs.AskDiscardChanges(workaction =>
                {
                    if (workaction == Workaction.DestructiveAccept)
                    {
                        HideSettings(false, () => _guiOperation.Stop());
                    }
                });
            }
        }

        public void FinishShowSettingsOperation()
        {
            CheckUiThread();

            // If validation fails, HideSettings returns without calling the callback, so Stop is
            // not reached and the overlay stays open.
            HideSettings(true, () => _guiOperation.Stop());
        }

        public bool IsEditorShown
        {
            get
            {
                CheckUiThread();
                // Reports whether the controller currently lists the operation, not whether
                // navigation has reached the settings context.
                return _guiOperation != null && _operationControllerGuiService.CurrentOperations.Contains(_guiOperation);
            }
        }

        private void OnOperationStart(OperationStartCallback startedCallback)
        {
            // The controller is told the operation started only after ShowSettings has returned.
            _busyIndicatorService.ShowDuringActionWithInitialDelay(() =>
            {
                ShowSettings();
                startedCallback(true);
            });
        }

        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            // The controller may call this from another thread, so the call is posted to the
            // dispatcher and re-enters this method there.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(() => CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel));
                return;
            }

            // A forced cancel always discards the edits without asking.
            if (forceCancel || HasNoChanges)
            {
                HideSettings(false, () => cancelGuiOperationCallback(true));
                return;
            }

            GlobalDialogs.AskApplyChanges(workaction =>
            {
                // Choosing Apply with invalid settings refuses the cancel and keeps the overlay
                // open.
                if (workaction == Workaction.Apply && !_viewModel.OnValidityChecked())
                {
                    cancelGuiOperationCallback.Invoke(false);
                    return;
                }
                if (workaction == Workaction.Apply)
                {
                    // Applies under a busy indicator without an initial delay, then leaves the
                    // overlay and confirms the cancel.
                    _busyIndicatorService.ShowDuringAction(() =>
                    {
                        _viewModel.OnApplyChanges();
                        _navigationRoot.LeaveContext(ScopeKeys.Overlay);
                        cancelGuiOperationCallback(true);
                    });
                    return;
                }
                if (workaction == Workaction.Discard)
                {
                    _viewModel.OnDiscardChanges();
                    _navigationRoot.LeaveContext(ScopeKeys.Overlay);
                    cancelGuiOperationCallback(true);
                    return;
                }
                // Any answer other than Apply or Discard refuses the cancel.
                cancelGuiOperationCallback(false);
            });
        }

        private void ShowSettings()
        {
            // The lock is held across view model creation, method selection, navigation and area
            // selection.
            using (new LockScope(ServiceLock.Instance))
            {
                if (_viewModel == null)
                {
                    _viewModel = GetNewViewModel();
                }

                _viewModel.SelectMethodToEdit(_method);
                _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.MethodSettings);

                // For example, DefaultArea selects the base configuration, and IdentificationArea
                // selects identification.
                switch (_areaToShow)
                {
                    case MethodSettingsArea.DefaultArea:
                        _viewModel.IsBaseConfigurationSelected = true;
                        break;
                    case MethodSettingsArea.IdentificationArea:
                        _viewModel.IsIdentificationSelected = true;
                        break;
                    default:
                        throw new InvalidOperationException("Unknown MethodSettingsArea: " + _areaToShow);
                }
            }
        }

        private void HideSettings(bool applyChanges, Action finishedCallback)
        {
            _busyIndicatorService.ShowDuringActionWithInitialDelay(() =>
            {
                // The apply path closes only after validation succeeds.
                if (applyChanges)
                {
                    if (!_viewModel.OnValidityChecked())
                    {
                        // Returning here skips finishedCallback, so the caller's Stop or
                        // confirmation never happens.
                        return;
                    }

                    _viewModel.OnApplyChanges();
                    _navigationRoot.LeaveContext(ScopeKeys.Overlay);
                    finishedCallback();
                }
                else
                {
                    // The discard path has no validation step and always leaves the overlay and
                    // calls the callback.
                    _viewModel.OnDiscardChanges();
                    _navigationRoot.LeaveContext(ScopeKeys.Overlay);
                    finishedCallback();
                }
            });
        }

        private MethodSettingsViewModel GetNewViewModel()
        {
            // The cast yields null both when nothing is registered and when a different type is
            // registered, and either case throws.
            var viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Overlay, ContextKeys.MethodSettings) as MethodSettingsViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException("MethodSettingsViewModel is required, but has not been registered.");
            }

            return viewModel;
        }

        private void OnOperationControllerRunningOperationsChanged(object sender, EventArgs eventArgs)
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(() => 
                    OnOperationControllerRunningOperationsChanged(sender, eventArgs));
                return;
            }

            // By the INotifyPropertyChanged convention, an empty name means all properties may
            // have changed, which lets bindings to IsEditorShown refresh.
            FirePropertyChanged(string.Empty);
        }

        private void FirePropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot null it.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private static void CheckUiThread()
        {
            // Every public entry point calls this, so use from any other thread fails immediately.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("MethodSettingsService must be used on UI thread.");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing removes the controller's reference to this service, so no further
            // notifications are posted for it.
            if (disposing)
            {
                _operationControllerGuiService.RunningOperationsChanged -= OnOperationControllerRunningOperationsChanged;
            }
        }
    }
}
