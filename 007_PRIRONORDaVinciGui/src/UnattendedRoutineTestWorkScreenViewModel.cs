/*
 * Presents the work screen while an unattended routine test runs. On entering, it subscribes to
 * the executing test's property changes and registers a cancel handler with the routine test GUI
 * service. It then resolves weighing services where not yet held, creates or reuses the weighing
 * and tolerance indicator view models and activates them, shows the view, and hides the top and
 * left fly-ins. Test notifications are marshalled to the dispatcher thread. When the executing
 * step becomes null with a successful result, the test is stopped through the GUI service as an
 * automatic end. Cancel requests are answered through a Yes/No confirmation. Leaving deactivates
 * and unsubscribes, while Dispose releases everything.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Base.Exceptions;

    /// <summary>
    /// Represents the work screen view model for a unattended routine test.
    /// </summary>
    public class UnattendedRoutineTestWorkScreenViewModel : NavigatableViewModel
    {
        #region Fields
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(UnattendedRoutineTestWorkScreenViewModel));
        /// <summary>
        /// Type describtor for the view model.
        /// </summary>
        private static readonly ITypeDescriptor<UnattendedRoutineTestWorkScreenViewModel> TypeDescriptor =
                GetTypeDescriptor<UnattendedRoutineTestWorkScreenViewModel>();

        /// <summary>
        /// These services are kept across entries and resolved only while still null, through the
        /// ?? assignments in OnEnterContext.
        /// </summary>
        private IGuiWeightStream _weightStream;
        private ILoadcellSettings _loadcellSettings;
        private IDaVinciWeighingService _weighingService;

        /// <summary>
        /// Resolved by the name GuiWorker and passed to both child view models.
        /// </summary>
        private IWorker _guiWorker;
        private IFlyInGuiService _flyInGuiService;

        /// <summary>
        /// The dispatcher.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// The local copy of the current test.
        /// </summary>
        private BaseRoutineTest _routineTest;

        /// <summary>
        /// The cancel handler is registered on this service on entry and set back to null on leave
        /// and on release.
        /// </summary>
        private IRoutineTestGuiService _routineTestGuiService;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        #endregion
        #region Init
        /// <summary>
        /// Maps all properties which have to be known to the view.
        /// </summary>
        protected static void MapProperties<TDescribed>(ITypeDescriptor<TDescribed> typeDescriptor)
                where TDescribed : UnattendedRoutineTestWorkScreenViewModel
        {
            // Constrained to this type or a derived one, so the lambdas can read the bound
            // properties of any subclass descriptor.
            typeDescriptor.MapProperty("WeighingViewModel", (TDescribed model) => model.WeighingViewModel);
            typeDescriptor.MapProperty(
                    "ToleranceProfileIndicatorViewModel", (TDescribed model) => model.ToleranceProfileIndicatorViewModel);
            typeDescriptor.MapProperty("Instruction", (TDescribed model) => model.Instruction);
            typeDescriptor.MapProperty("InstructionComment", (TDescribed model) => model.InstructionComment);
            typeDescriptor.MapProperty("IsCompleteButtonVisible", (TDescribed model) => model.IsCompleteButtonVisible);
            typeDescriptor.MapProperty("IsConfirmButtonVisible", (TDescribed model) => model.IsConfirmButtonVisible);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnattendedRoutineTestWorkScreenViewModel" /> class.
        /// </summary>
        public UnattendedRoutineTestWorkScreenViewModel(IContext context, INavigationRoot navigationRoot)
                : base(TypeDescriptor, context, navigationRoot)
        {
            // The dispatcher is needed because we handle cross thread events.
            _dispatcher = Application.Current.Dispatcher;
        }

        #endregion
        #region Interface Implementations 

        /// <summary>
        /// Occurs when the context is entered.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Obtaining the service object always happens outside of the lock scope.
            // Otherwise it may be possible that a dead lock occurs when some dependencies are not as we think.
            var routineTestApplicationFacade = ServiceLocator.Default.GetInstance<IRoutineTestApplicationFacade>();
            // The executing test may be null. In that case nothing is subscribed, and cancel
            // requests are answered with false.
            _routineTest = routineTestApplicationFacade.ExecutingTest;
            if (_routineTest != null)
            {
                _routineTest.PropertyChanged += RoutineTestOnPropertyChanged;
            }

            _routineTestGuiService = ServiceLocator.Default.GetInstance<IRoutineTestGuiService>();
            // Replaces any handler previously set on the service. From now on, cancel requests for
            // the running test come to this view model.
            _routineTestGuiService.CancelRoutineTestHandler = RoutineTestGuiServiceCancelRequested;

            _weightStream = _weightStream ?? ServiceLocator.Default.GetInstance<IGuiWeightStream>();
            _loadcellSettings = _loadcellSettings ?? ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _weighingService = _weighingService ?? ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();

            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _flyInGuiService = _flyInGuiService ?? ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            _weighingTaskApplicationFacade = _weighingTaskApplicationFacade ?? ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

            // Existing view models are reused, because leaving only deactivates them and only
            // ReleaseResources sets them to null. Each Activate here is matched by a Deactivate in
            // OnLeaveContext.
            WeighingViewModel = WeighingViewModel ?? new WeighingViewModel(_weightStream, _loadcellSettings, _weighingService, _weighingTaskApplicationFacade, () => new GwpIconStatusHidden(), _guiWorker);
            WeighingViewModel.Activate();
            ToleranceProfileIndicatorViewModel = ToleranceProfileIndicatorViewModel ?? new ToleranceProfileIndicatorViewModel(_weighingService, _guiWorker);
            ToleranceProfileIndicatorViewModel.Activate();

            ShowView(ViewKeys.UnattendedRoutineTestWorkScreen, navigationTicket);

            // Hide the banner views.
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
            _flyInGuiService.LeftFlyInState = FlyInState.Hidden;
        }

        /// <summary>
        /// Is called when a property is notified and we are running in a foreign thread context.
        /// Take care that the property changed event of the model always happens in a foreign thread context.
        /// That's why we must marshal back to the GUI thread.
        /// </summary>
        private void RoutineTestOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Off the dispatcher thread, the same call with the same arguments is queued with
            // BeginInvoke. The queued call then passes CheckAccess and runs the logic below.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => RoutineTestOnPropertyChanged(sender, args));
            }
            else
            {
                // Only ExecutingStep notifications are evaluated. All other properties of the test
                // are ignored.
                if (args.IsPropertyNotified("ExecutingStep"))
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        // All four conditions are read under the service lock: the test is still
                        // held, no step is executing, result data exists, and the result is
                        // Success. A failed result or missing result data does not stop the test.
                        if (_routineTest != null
                                    && _routineTest.ExecutingStep == null
                                        && _routineTest.ResultData != null
                                            && _routineTest.ResultData.Result == RoutineTestResult.Success)
                        {
                            // The stop is requested as an automatic end call. Its outcome arrives
                            // asynchronously in the callback below.
                            _routineTestGuiService.StopTest(
                                RoutineTestStopAction.AutomaticEndCall,
                                result =>
                                {
                                    try
                                    {
                                        // RethrowException is called to inspect the outcome. A
                                        // caught SpectraException is logged as a warning unless it
                                        // is a SpectraOperationCanceledException, which is
                                        // ignored.
                                        result.RethrowException();
                                    }
                                    catch (SpectraException)
                                    {
                                        if (!(result.Exception is SpectraOperationCanceledException))
                                        {
                                            Log.Warn("SpectraException has occured", result.Exception);
                                        }
                                    }
                                });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Is called when the context is left.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // This relies on OnEnterContext having created both view models.
            WeighingViewModel.Deactivate();
            ToleranceProfileIndicatorViewModel.Deactivate();

            if (_routineTest != null)
            {
                _routineTest.PropertyChanged -= RoutineTestOnPropertyChanged;
            }

            // Cleared so the GUI service no longer routes cancel requests to this screen after it
            // is left.
            _routineTestGuiService.CancelRoutineTestHandler = null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the weighing view model.
        /// </summary>
        public WeighingViewModel WeighingViewModel { get; private set; }

        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; private set; }

        /// <summary>
        /// These properties return constant translated text, but the view binds to instance
        /// properties, so they cannot be static.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string Instruction
        {
            get
            {
                return LocalizationHelper.Translate("{UnattendedRoutineTestInstruction}");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public string InstructionComment
        {
            get
            {
                return LocalizationHelper.Translate("{UnattendedRoutineTestInstructionComment}");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public bool IsCompleteButtonVisible
        {
            get
            {
                // The complete and confirm buttons are never shown on this screen, since the test
                // ends on its own.
                return false;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static!")]
        public bool IsConfirmButtonVisible
        {
            get
            {
                return false; 
            }
        }
        #endregion

        #region Private Methods
        private void RoutineTestGuiServiceCancelRequested(Action<bool> cancelCallback)
        {
            // Like the property handler, a call from another thread is re-posted to the
            // dispatcher, and this invocation returns.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => RoutineTestGuiServiceCancelRequested(cancelCallback));
                return;
            }

            // With no test held, the cancellation is declined immediately and no dialog is shown.
            if (_routineTest == null)
            {
                cancelCallback.Invoke(false);
                return;
            }

            string testName;
            using (new LockScope(ServiceLock.Instance))
            {
                // The test name is read under the service lock and used as the format argument of
                // the confirmation message.
                testName = _routineTest.Name;
            }
            var messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            // Yes is the main work action and No the alternative. The callback receives true only
            // when the user picks Yes.
            messageBoxService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{PopupRoutineTestCancelRequestedTitle}"),
                    MessageBoxIcon.Confirm,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    LocalizationHelper.Translate("{PopupRoutineTestCancelRequestedMessage}", testName),
                    result =>
                    cancelCallback.Invoke(result == Workaction.Yes));
        }

        #endregion
        #region Dispose

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>True</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Resources are released only when disposing managed state and only on the first
            // Dispose call.
            if (disposing && !IsDisposed)
            {
                ReleaseResources();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases all resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Each reference is deactivated or detached, then set to null. The null checks let
            // this run after a partial initialisation or more than once.
            if (WeighingViewModel != null)
            {
                WeighingViewModel.Deactivate();
                WeighingViewModel = null;
            }

            if (ToleranceProfileIndicatorViewModel != null)
            {
                ToleranceProfileIndicatorViewModel.Deactivate();
                ToleranceProfileIndicatorViewModel = null;
            }

            if (_routineTest != null)
            {
                _routineTest.PropertyChanged -= RoutineTestOnPropertyChanged;
                _routineTest = null;
            }

            if (_routineTestGuiService != null)
            {
                _routineTestGuiService.CancelRoutineTestHandler = null;
                _routineTestGuiService = null;
            }

            // Only these three references are cleared. The weight stream, loadcell settings and
            // weighing service fields keep their values.
            _guiWorker = null;
            _flyInGuiService = null;
            _weighingTaskApplicationFacade = null;
        }
        #endregion
    }
}
