using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RoutineTestWorkScreen view. Its content frame
    /// shows the view of the step the executing test is at: zero, tare or the weight step of the
    /// test's type; a weight step without its test weight first asks for the test weight. While it
    /// shows, a cancel of the test (its steps' Cancel) asks the user, as the unattended work screen does.
    /// </summary>
    public class RoutineTestWorkScreenViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestWorkScreenViewModel> TypeDescriptor;

        private BaseRoutineTest _executingTest;
        private BaseRoutineTestStep _executingStep;

        static RoutineTestWorkScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestWorkScreenViewModel>();
        }

        public RoutineTestWorkScreenViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.RoutineTestWorkScreen, navigationTicket);
            _executingTest = ServiceLock.Instance.DoSafe(() => ServiceLocator.Default.GetInstance<IRoutineTestService>().ExecutingTest);
            _executingTest.PropertyChanged += OnExecutingTestPropertyChanged;
            ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().CancelRoutineTestHandler = RoutineTestGuiServiceCancelRequested;
            ShowExecutingStep();
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            _executingTest.PropertyChanged -= OnExecutingTestPropertyChanged;
            _executingTest = null;
            ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().CancelRoutineTestHandler = null;
            ShowExecutingStep();
            NavigationRoot.LeaveContext(ScopeKeys.RoutineTestContent);
        }

        private void RoutineTestGuiServiceCancelRequested(Action<bool> cancelCallback)
        {
            var test = _executingTest;
            if (test == null)
            {
                cancelCallback(false);
                return;
            }

            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{PopupRoutineTestCancelRequestedTitle}"), MessageBoxIcon.Confirm, Workaction.Yes, new[] { Workaction.No },
                LocalizationHelper.Translate("{PopupRoutineTestCancelRequestedMessage}", ServiceLock.Instance.DoSafe(() => test.Name)),
                result => cancelCallback(result == Workaction.Yes));
        }

        private void OnExecutingTestPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ExecutingStep" || e.PropertyName == "TestWeight")
            {
                Application.Current.Dispatcher.BeginInvoke(ShowExecutingStep);
            }
        }

        private void ShowExecutingStep()
        {
            var test = _executingTest;
            var step = test == null ? null : ServiceLock.Instance.DoSafe(() => test.ExecutingStep);
            // Once no step is left (completed or canceled) the view of the last step shows, with its
            // complete button, also where that step still asked for its test weight.
            var shownStep = test == null ? null : step ?? _executingStep;
            if (_executingStep != null)
            {
                _executingStep.PropertyChanged -= OnExecutingTestPropertyChanged;
            }

            _executingStep = step;
            if (step != null)
            {
                step.PropertyChanged += OnExecutingTestPropertyChanged;
            }

            var weightStep = shownStep as WeightTestStep;
            var contextKey = shownStep is ZeroTestStep ? ContextKeys.RoutineTestZeroStep
                : shownStep is TareTestStep ? ContextKeys.RoutineTestTareStep
                : step != null && weightStep != null && ServiceLock.Instance.DoSafe(() => weightStep.TestWeight) == null ? ContextKeys.WeightInputWizardRoutineTest
                : weightStep != null ? (test.TestType == RoutineTestType.Repeatability ? ContextKeys.RoutineTestRepeatabilityWeightStep : ContextKeys.RoutineTestSensitivityWeightStep)
                : null;
            if (contextKey != null)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.RoutineTestContent, contextKey);
            }
        }
    }
}
