using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Settings of a routine test, shown as editor for an existing test or as wizard for a new one,
    /// in the registered stages: name and type (with whether the test is enabled and, for a
    /// repeatability test, its repetitions), specification (preparation instructions, result
    /// calculation and the tare container of a test with tare), the test points (nominal weight,
    /// weight class and tolerances of each weight step), error management, planning and printing
    /// (the test's protocol sections, whose parts are switched on or off). The wizard starts with
    /// a new sensitivity test; choosing another type starts over with a new test of that type that
    /// keeps the name and the enabled flag entered.
    /// </summary>
    public class RoutineTestSettingsViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestSettingsViewModel> TypeDescriptor;

        private static readonly SchedulingFrequency[] Frequencies =
        {
            SchedulingFrequency.None, SchedulingFrequency.Daily, SchedulingFrequency.Weekly,
            SchedulingFrequency.Monthly, SchedulingFrequency.Quarterly, SchedulingFrequency.Annually
        };

        private readonly PRIRONOR.Spectra.BaseFramework.Threading.IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private List<string> _stageViews = new List<string>();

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
            NextCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = Math.Min(WizardStagesViewModel.SelectedStageNumber + 1, _stageViews.Count));
            BackCommand = new RelayCommand(() => WizardStagesViewModel.SelectedStageNumber = Math.Max(WizardStagesViewModel.SelectedStageNumber - 1, 1));
            TestTypeCommand = new RelayCommand(HandleTestTypeCommand);
            FrequencyCommand = new RelayCommand(HandleFrequencyCommand);
            StartTimeCommand = new RelayCommand(HandleStartTimeCommand);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (RoutineTest == null)
            {
                RoutineTest = new SensitivityTest();
            }

            UpdateTestPoints();
            ProtocolConfigurationViewModel = new ProtocolConfigurationViewModel<RoutineTestProtocolSection>(ShowProtocolSection, _guiWorker, _messageBoxGuiService, BlUtilities.Localization) { IsEnabled = true };
            WizardStagesViewModel = new WizardStagesViewModel { IsShownAsEditor = !IsWizard };
            UpdateWizardStages();
            WizardStagesViewModel.StageSelectionChanged += OnStageSelectionChanged;
            OnPropertyChanged(string.Empty);

            ShowView(ViewKeys.RoutineTestSettings, navigationTicket);
            ShowView(ViewKeys.RoutineTestSettingsWizardStages, navigationTicket);
            ShowView(IsWizard ? ViewKeys.RoutineTestSettingsWorkActionsWizard : ViewKeys.RoutineTestSettingsWorkActionsEditor, navigationTicket);
            ShowStage(1);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            WizardStagesViewModel.StageSelectionChanged -= OnStageSelectionChanged;
            TestPoints.Clear(true);
            TareContainer = null;
            RoutineTest = null;
        }

        /// <summary>
        /// The routine test being edited; null while a new test is created in the wizard.
        /// </summary>
        public BaseRoutineTest RoutineTest { get; private set; }

        public bool IsWizard { get; private set; }

        public WizardStagesViewModel WizardStagesViewModel { get; private set; }

        public ObservableCollection<TestPointViewModel> TestPoints { get; private set; }

        public ProtocolConfigurationViewModel<RoutineTestProtocolSection> ProtocolConfigurationViewModel { get; private set; }

        /// <summary>
        /// The tare container of a test with a tare step; null for a test without one.
        /// </summary>
        public TareContainerViewModel TareContainer { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand NextCommand { get; private set; }

        public ICommand BackCommand { get; private set; }

        public ICommand TestTypeCommand { get; private set; }

        public ICommand FrequencyCommand { get; private set; }

        public ICommand StartTimeCommand { get; private set; }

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
                // The test takes 2 to 15 repetitions.
                if (IsRefused(ValidationHelper.ValidateMandatoryIntegerValue(value, 2, 15), "RepetitionCount"))
                {
                    return;
                }

                ((RepeatabilityTest)RoutineTest).RepetitionCount = int.Parse(value, CultureInfo.InvariantCulture);
                OnPropertyChanged("RepetitionCount");
            }
        }

        public bool ShowInstructionBefore
        {
            get { return RoutineTest != null && RoutineTest.ShowInstructionBefore; }
            set
            {
                RoutineTest.ShowInstructionBefore = value;
                OnPropertyChanged("ShowInstructionBefore");
            }
        }

        /// <summary>
        /// Whether the result is calculated with the actual weight of the test weight instead of
        /// its nominal weight.
        /// </summary>
        public bool UseActualWeight
        {
            get { return RoutineTest != null && RoutineTest.UseActualWeight; }
            set
            {
                RoutineTest.UseActualWeight = value;
                OnPropertyChanged("UseActualWeight");
            }
        }

        public bool BlockOnError
        {
            get { return RoutineTest != null && RoutineTest.BlockOnError; }
            set
            {
                RoutineTest.BlockOnError = value;
                OnPropertyChanged("BlockOnError");
            }
        }

        public string RetryCount
        {
            get { return RoutineTest == null ? string.Empty : RoutineTest.RetryCount.ToString(CultureInfo.InvariantCulture); }
            set
            {
                if (IsRefused(ValidationHelper.ValidateMandatoryIntegerValue(value, 0, int.MaxValue), "RetryCount"))
                {
                    return;
                }

                RoutineTest.RetryCount = int.Parse(value, CultureInfo.InvariantCulture);
                OnPropertyChanged("RetryCount");
            }
        }

        public string Frequency
        {
            get { return RoutineTest == null ? string.Empty : ValueTranslator.TranslateEnum(RoutineTest.Frequency); }
        }

        public string StartTime
        {
            get { return RoutineTest == null ? string.Empty : RoutineTest.StartTime.ToDateString(); }
        }

        public string NotificationTime
        {
            get { return RoutineTest == null ? string.Empty : RoutineTest.NotificationTime.ToString(CultureInfo.InvariantCulture); }
            set
            {
                if (IsRefused(RoutineTestValidation.ValidateRoutineTestNotificationTime(RoutineTest, value), "NotificationTime"))
                {
                    return;
                }

                RoutineTest.NotificationTime = int.Parse(value, CultureInfo.InvariantCulture);
                OnPropertyChanged("NotificationTime");
            }
        }

        public string NotificationInterval
        {
            get { return RoutineTest == null ? string.Empty : RoutineTest.NotificationInterval.ToString(CultureInfo.InvariantCulture); }
            set
            {
                if (IsRefused(RoutineTestValidation.ValidateRoutineTestNotificationInterval(RoutineTest, value), "NotificationInterval"))
                {
                    return;
                }

                RoutineTest.NotificationInterval = int.Parse(value, CultureInfo.InvariantCulture);
                OnPropertyChanged("NotificationInterval");
            }
        }

        public bool ShouldPrintToStrip
        {
            get { return RoutineTest != null && RoutineTest.ShouldPrintToStrip; }
            set
            {
                RoutineTest.ShouldPrintToStrip = value;
                OnPropertyChanged("ShouldPrintToStrip");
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

        /// <summary>
        /// The type's name, as the test history names it: from the abbreviation (SE1, RPT1, EC, ...).
        /// </summary>
        private static string TranslateTestType(BaseRoutineTest test)
        {
            return LocalizationHelper.Translate("{RoutineTestTypeName" + test.Abbreviation + "}");
        }

        /// <summary>
        /// A value the test does not take is not stored; the text box shows the stored value again.
        /// </summary>
        private bool IsRefused(string error, string propertyName)
        {
            if (string.IsNullOrEmpty(error))
            {
                return false;
            }

            Application.Current.Dispatcher.BeginInvoke(() => OnPropertyChanged(propertyName));
            return true;
        }

        private void UpdateTestPoints()
        {
            TestPoints.Clear(true);
            foreach (var step in RoutineTest.TestSteps.OfType<WeightTestStep>())
            {
                TestPoints.Add(new TestPointViewModel(step, Application.Current.Dispatcher));
            }

            var tareStep = RoutineTest.TestSteps.OfType<TareTestStep>().FirstOrDefault();
            TareContainer = tareStep == null ? null : new TareContainerViewModel(tareStep, Application.Current.Dispatcher);
        }

        /// <summary>
        /// The stages registered for the settings; the repeatability test with dosing automation
        /// has no specification (its instructions and result calculation are fixed, its tare is the
        /// weight pin).
        /// </summary>
        private void UpdateWizardStages()
        {
            _stageViews = new List<string> { ViewKeys.RoutineTestSettingsNameAndType };
            if (!(RoutineTest is RepeatabilityTestWithDosingAutomation))
            {
                _stageViews.Add(ViewKeys.RoutineTestSettingsSpecification);
            }

            _stageViews.AddRange(new[] { ViewKeys.RoutineTestSettingsWeights, ViewKeys.RoutineTestSettingsErrorManagement, ViewKeys.RoutineTestSettingsPlanning, ViewKeys.RoutineTestSettingsProtocolConfiguration });

            // Stages 1 and 2 have titles of their own, the later ones count the stages before the
            // protocol, which comes last (e.g. Step3of5 ... Step6Printing).
            var count = _stageViews.Count - 1;
            var stages = new ObservableCollection<WizardStageViewModel>();
            for (var number = 1; number <= _stageViews.Count; number++)
            {
                var key = number <= 2 ? "{RoutineTestSettingsWizardStep" + number + "}"
                    : number <= count ? StringHelper.Format("{{RoutineTestSettingsWizardStep{0}of{1}}}", number, count)
                    : "{RoutineTestSettingsWizardStep" + number + "Printing}";
                stages.Add(new WizardStageViewModel(LocalizationHelper.Translate(key)));
            }

            WizardStagesViewModel.AssignWizardStages(stages);
            WizardStagesViewModel.SelectedStageNumber = 1;
        }

        private void OnStageSelectionChanged(object sender, WizardStagesSelectionEventArgs e)
        {
            ShowStage(e.SelectedStageNumber);
        }

        private void ShowStage(int stageNumber)
        {
            // The printing stage lists the test's protocol sections; leaving it hands their edits
            // to the test.
            if (_stageViews[stageNumber - 1] == ViewKeys.RoutineTestSettingsProtocolConfiguration)
            {
                ProtocolConfigurationViewModel.BeginEditLevel0(new RoutineTestProtocolConfigurationViewModelAdapter(_guiWorker), RoutineTest);
            }
            else
            {
                ProtocolConfigurationViewModel.EndEditLevel1(true);
                ProtocolConfigurationViewModel.EndEditLevel0(true);
            }

            ShowView(_stageViews[stageNumber - 1], new NavigationTicket());
        }

        private void ShowProtocolSection()
        {
            ProtocolConfigurationViewModel.BeginEditLevel1();
            ShowView(ViewKeys.RoutineTestSettingsProtocolSection, new NavigationTicket());
        }

        /// <summary>
        /// The types the business logic makes (the abbreviations of the LabX test definitions);
        /// the repeatability test with dosing automation only where the balance can configure it.
        /// </summary>
        private void HandleTestTypeCommand()
        {
            var types = new List<BaseRoutineTest>
            {
                new SensitivityTest(1, false), new SensitivityTest(2, false), new SensitivityTest(1, true), new SensitivityTest(2, true),
                new RepeatabilityTest(false), new RepeatabilityTest(true), new EccentricityTest()
            };
            if (ServiceLocator.Default.GetInstance<IRoutineTestService>().IsRepeatabilityTestWithDosingAutomationConfigurable)
            {
                types.Add(new RepeatabilityTestWithDosingAutomation());
            }

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{RoutineTestSettingsRoutineTestType}"), types.Select(TranslateTestType), TestType, (selection, isInputAccepted) =>
            {
                var test = types.First(t => TranslateTestType(t) == selection);
                if (isInputAccepted && test.Abbreviation != RoutineTest.Abbreviation)
                {
                    // A name entered before is kept; a test still named after its type takes the
                    // name of the new type.
                    if (RoutineTest.Name != RoutineTest.Abbreviation)
                    {
                        test.Name = RoutineTest.Name;
                    }

                    test.IsEnabled = RoutineTest.IsEnabled;
                    RoutineTest = test;
                    UpdateTestPoints();
                    UpdateWizardStages();
                    ShowStage(1);
                    OnPropertyChanged(string.Empty);
                }
            });
        }

        private void HandleFrequencyCommand()
        {
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(LocalizationHelper.Translate("{RoutineTestSettingsFrequency}"), Frequencies.Select(f => ValueTranslator.TranslateEnum(f)), Frequency, (selection, isInputAccepted) =>
            {
                if (isInputAccepted)
                {
                    RoutineTest.Frequency = Frequencies.First(f => ValueTranslator.TranslateEnum(f) == selection);
                    OnPropertyChanged("Frequency");
                }
            });
        }

        private void HandleStartTimeCommand()
        {
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(
                RoutineTest.StartTime,
                ServiceLocator.Default.GetInstance<ILocalization>().Culture,
                LocalizationHelper.Translate("{RoutineTestSettingsStartTime}"),
                (date, isInputAccepted) =>
                {
                    if (isInputAccepted && date.HasValue)
                    {
                        RoutineTest.StartTime = date.Value.Date + RoutineTest.StartTime.TimeOfDay;
                        OnPropertyChanged("StartTime");
                    }

                    return true;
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

        /// <summary>
        /// Stores the test once it has a name no other test has and is configured; otherwise the
        /// user is told what is missing and the settings stay open.
        /// </summary>
        private void HandleConfirmCommand()
        {
            var service = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            var message = string.IsNullOrEmpty(RoutineTest.Name)
                ? LocalizationHelper.Translate("{RoutineTestSettingsEnterNameMessageBoxMessage}")
                : service.RoutineTests.Any(test => test != RoutineTest && test.Name == RoutineTest.Name) ? ValidationHelper.HasToBeUniqueMessage
                : RoutineTest.TestSteps.OfType<TareTestStep>().Any(step => !step.IsConfigured) ? LocalizationHelper.Translate("{RoutineTestSettingsConfigureTareMessageBoxMessage}")
                : !RoutineTest.IsConfigured ? LocalizationHelper.Translate("{RoutineTestSettingsConfigureTestPointMessageBoxMessage}") : null;
            if (message != null)
            {
                _messageBoxGuiService.ShowWarningMessage(LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), message);
                return;
            }

            ProtocolConfigurationViewModel.EndEditLevel1(true);
            ProtocolConfigurationViewModel.EndEditLevel0(true);
            if (IsWizard)
            {
                service.AddTest(RoutineTest);
            }
            else
            {
                RoutineTest.Save(true);
            }

            LeaveContext();
        }
    }
}
