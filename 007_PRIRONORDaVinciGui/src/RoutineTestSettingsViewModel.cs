using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Settings of a routine test, shown as editor for an existing test or as wizard for a new one.
    /// Stage 1 holds name, type and whether the test is enabled, stage 2 the test points (nominal
    /// weight, weight class and tolerances of each weight step). The wizard starts with a new
    /// sensitivity test; choosing another type starts over with a new test of that type.
    /// </summary>
    public class RoutineTestSettingsViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestSettingsViewModel> TypeDescriptor;

        private readonly PRIRONOR.Spectra.BaseFramework.Threading.IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        static RoutineTestSettingsViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestSettingsViewModel>();
        }

        public RoutineTestSettingsViewModel(IContext context, INavigationRoot navigationRoot, PRIRONOR.Spectra.BaseFramework.Threading.IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _guiWorker = guiWorker;
            _messageBoxGuiService = messageBoxGuiService;
            TestPoints = new ObservableCollection<TestPointViewModel>();
            ExitCommand = new RelayCommand(HandleExitCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            NextCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = 2);
            BackCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = 1);
            TestTypeCommand = new RelayCommand(HandleTestTypeCommand);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (RoutineTest == null)
            {
                RoutineTest = new SensitivityTest();
            }

            UpdateTestPoints();
            WizardStagesViewModel = new WizardStagesViewModel { IsShownAsEditor = !IsWizard };
            WizardStagesViewModel.AssignWizardStages(new ObservableCollection<WizardStageViewModel>
            {
                new WizardStageViewModel(LocalizationHelper.Translate("{RoutineTestSettingsWizardStep1}")),
                new WizardStageViewModel(LocalizationHelper.Translate("{RoutineTestSettingsWizardStep2}"))
            });
            WizardStagesViewModel.SelectedStageNumber = 1;
            WizardStagesViewModel.StageSelectionChanged += OnStageSelectionChanged;
            OnPropertyChanged(string.Empty);

            ShowView(ViewKeys.RoutineTestSettings, navigationTicket);
            ShowView(ViewKeys.RoutineTestSettingsWizardStages, navigationTicket);
            ShowView(IsWizard ? ViewKeys.RoutineTestSettingsWorkActionsWizard : ViewKeys.RoutineTestSettingsWorkActionsEditor, navigationTicket);
            ShowView(ViewKeys.RoutineTestSettingsNameAndType, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            WizardStagesViewModel.StageSelectionChanged -= OnStageSelectionChanged;
            TestPoints.Clear(true);
            RoutineTest = null;
        }

        /// <summary>
        /// The routine test being edited; null while a new test is created in the wizard.
        /// </summary>
        public BaseRoutineTest RoutineTest { get; private set; }

        public bool IsWizard { get; private set; }

        public WizardStagesViewModel WizardStagesViewModel { get; private set; }

        public ObservableCollection<TestPointViewModel> TestPoints { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand TestTypeCommand { get; private set; }

        public string Name
        {
            get { return RoutineTest == null ? string.Empty : RoutineTest.Name; }
            set
            {
                RoutineTest.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public bool IsEnabled
        {
            get { return RoutineTest != null && RoutineTest.IsEnabled; }
            set
            {
                RoutineTest.IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public string TestType
        {
            get { return RoutineTest == null ? string.Empty : TranslateTestType(RoutineTest); }
        }

        public bool IsRepeatabilityTest
        {
            get { return RoutineTest is RepeatabilityTest; }
        }

        public string RepetitionCount
        {
            get { return IsRepeatabilityTest ? ((RepeatabilityTest)RoutineTest).RepetitionCount.ToString(CultureInfo.InvariantCulture) : string.Empty; }
            set
            {
                ((RepeatabilityTest)RoutineTest).RepetitionCount = int.Parse(value, CultureInfo.InvariantCulture);
                OnPropertyChanged("RepetitionCount");
            }
        }

        public void InitializeAsEditor(BaseRoutineTest routineTest)
        {
            RoutineTest = routineTest;
            IsWizard = false;
            OnPropertyChanged(string.Empty);
        }

        public void InitializeAsWizard()
        {
            RoutineTest = null;
            IsWizard = true;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Another operation wants to take over: the settings are left and the caller is told
        /// that the cancel went through.
        /// </summary>
        public void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            _guiWorker.DoTask(() =>
            {
                LeaveContext();
                cancelGuiOperationCallback(true);
            });
        }

        private static string TranslateTestType(BaseRoutineTest test)
        {
            return LocalizationHelper.Translate(test is RepeatabilityTest ? "{RoutineTestTypeNameRP}" : "{RoutineTestTypeNameSE}");
        }

        private void UpdateTestPoints()
        {
            TestPoints.Clear(true);
            foreach (var step in RoutineTest.TestSteps.OfType<WeightTestStep>())
            {
                TestPoints.Add(new TestPointViewModel(step, Application.Current.Dispatcher));
            }
        }

        private void OnStageSelectionChanged(object sender, WizardStagesSelectionEventArgs e)
        {
            ShowView(e.SelectedStageNumber == 1 ? ViewKeys.RoutineTestSettingsNameAndType : ViewKeys.RoutineTestSettingsWeights, new NavigationTicket());
        }

        private void HandleTestTypeCommand()
        {
            var types = new List<BaseRoutineTest> { new SensitivityTest(), new RepeatabilityTest() };
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{RoutineTestSettingsRoutineTestType}"), types.Select(TranslateTestType), TestType, (selection, isInputAccepted) =>
            {
                var test = types.First(t => TranslateTestType(t) == selection);
                if (isInputAccepted && test.GetType() != RoutineTest.GetType())
                {
                    RoutineTest = test;
                    UpdateTestPoints();
                    OnPropertyChanged(string.Empty);
                }
            });
        }

        private void HandleExitCommand()
        {
            // An editor works on the stored test itself, so leaving without confirming reloads it.
            if (!IsWizard && RoutineTest.HasChanged)
            {
                ServiceLocator.Default.GetInstance<IRoutineTestService>().ReloadTest(RoutineTest);
            }

            LeaveContext();
        }

        private void HandleConfirmCommand()
        {
            var message = string.IsNullOrEmpty(RoutineTest.Name)
                ? "{RoutineTestSettingsEnterNameMessageBoxMessage}"
                : !RoutineTest.IsConfigured ? "{RoutineTestSettingsConfigureTestPointMessageBoxMessage}" : null;
            if (message != null)
            {
                _messageBoxGuiService.ShowWarningMessage(LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), LocalizationHelper.Translate(message));
                return;
            }

            if (IsWizard)
            {
                ServiceLocator.Default.GetInstance<IRoutineTestService>().AddTest(RoutineTest);
            }
            else
            {
                RoutineTest.Save(true);
            }

            LeaveContext();
        }
    }
}
