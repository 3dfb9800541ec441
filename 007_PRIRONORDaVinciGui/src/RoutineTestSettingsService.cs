/*
 * Shows the routine test settings overlay as a GUI operation run by the operation controller,
 * either as a wizard for a new test or as an editor for an existing one. ShowWizard and ShowEditor
 * set the operation's start handler, which initializes the view model and navigates to the overlay
 * context, then pass the operation to the controller. For its whole lifetime the service listens
 * to navigation. Leaving the settings context stops the operation, and every overlay-scope
 * navigation raises PropertyChanged so that IsShown is read again. Cancel requests are forwarded
 * to the view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestSettingsService : IRoutineTestSettingsService, INotifyPropertyChanged, IDisposable
    {
        private static readonly string ScopeKey = ScopeKeys.Overlay;
        private static readonly string ContextKey = ContextKeys.RoutineTestSettings;

        private readonly IOperationControllerGuiService _operationController;
        /// <summary>
        /// One operation instance serves both entry points; each call overwrites StartHandler, so
        /// the most recent ShowWizard or ShowEditor decides what starts.
        /// </summary>
        private readonly GuiOperation _guiOperation;
        private readonly INavigationRoot _navigationRoot;

        public RoutineTestSettingsService(IOperationControllerGuiService operationController, INavigationRoot navigationRoot, ISyncWorker guiWorker)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            // Subscribed for the service's lifetime and removed only in Dispose.
            _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
            _guiOperation = new GuiOperation(guiWorker, CancelGuiOperationHandler);
        }

        /// <summary>
        /// Passes the controller's cancel request and its callback to the view model, which decides
        /// how to cancel; throws if no RoutineTestSettingsViewModel is registered.
        /// </summary>
        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            var viewmodel = _navigationRoot.GetContextViewModel(ScopeKey, ContextKey) as RoutineTestSettingsViewModel;
            if (viewmodel == null)
            {
                throw new InvalidOperationException("RoutineTestSettingsViewModel is required, but has not been registered.");
            }

            viewmodel.CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void ShowWizard()
        {
            CheckUiThread();
            _guiOperation.StartHandler =
                () =>
                {
                    ShowSettings(null);
                    return true;
                };

            _operationController.Start(_guiOperation, true);
        }

        public void ShowEditor(long routineTestId)
        {
            CheckUiThread();
            // The closure captures routineTestId, so the editor opens the test passed to this
            // call.
            _guiOperation.StartHandler =
               () =>
               {
                   ShowSettings(routineTestId);
                   return true;
               };

            _operationController.Start(_guiOperation, true);
        }

        public bool IsShown
        {
            get
            {
                CheckUiThread();
                // The overlay counts as shown only when the settings context is the active overlay
                // context, not merely when its view model has been initialized.
                return ContextKeys.RoutineTestSettings.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.Overlay));
            }
        }

        private void ShowSettings(long? routineTestId)
        {
            var vm = _navigationRoot.GetContextViewModel(ScopeKey, ContextKey) as RoutineTestSettingsViewModel;
            if (vm == null)
            {
                throw new InvalidOperationException("RoutineTestSettingsViewModel is required, but has not been registered.");
            }
            if (routineTestId != null)
            {
                // RoutineTests is enumerated and the view model initialized while ServiceLock is
                // held; First throws InvalidOperationException if no test has the given id.
                var service = ServiceLocator.Default.GetInstance<IRoutineTestService>();
                using (new LockScope(ServiceLock.Instance))
                {
                    vm.InitializeAsEditor(service.RoutineTests.First(test => test.TestId == routineTestId));
                }
            }
            else
            {
                vm.InitializeAsWizard();
            }
            // Navigation happens after initialization, so the overlay appears with its wizard or
            // editor state already set.
            _navigationRoot.NavigateToContext(ScopeKey, ContextKey);
        }

        private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
        {
            // Navigation events may arrive on another thread; they are re-queued asynchronously
            // onto the UI dispatcher before any state is touched.
            Dispatcher dispatcher = Application.Current.Dispatcher;

            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(() => NavigationRootOnContextNavigated(sender, args));
                return;
            }

            if (ScopeKey.Equals(args.ScopeKey))
            {
                // Only leaving the routine test settings context ends the GUI operation; another
                // overlay context that leaves, e.g. one the settings replace, does not.
                if (args.NavigationType == NavigationType.LeaveContext && ContextKey.Equals(args.ContextKey))
                {
                    _guiOperation.Stop();
                }
                // An empty property name tells listeners that all properties may have changed,
                // which covers IsShown.
                FirePropertyChanged(string.Empty);
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Throws rather than marshals, so callers of the public members must already be on the UI
        /// thread.
        /// </summary>
        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("RoutineTestSettingsService must be used on UI thread.");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the navigation subscription is released; the GUI operation is left as it
                // is.
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            }
        }
    }
}
