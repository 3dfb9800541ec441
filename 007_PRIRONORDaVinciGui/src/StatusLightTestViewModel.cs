/*
 * Runs a manual functional test of the status light: the operator switches the light to red,
 * yellow, green and off one by one and watches the result. The automatic light controller is
 * deactivated when the test context is entered and activated again when it is left. Each color
 * command sets the light directly, marks that color as done and then checks whether all four
 * colors are done. Once all four are done, the view model moves itself from the introduction step
 * to the result step through the base class's continue handling. The base class's step handling
 * then enables Pass only on the result step.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class StatusLightTestViewModel: FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<StatusLightTestViewModel> TypeDescriptor;

        /// <summary>
        /// Set when the operator has tried that color; reset on every OnEnterContext and read by
        /// CheckTestsDone.
        /// </summary>
        private bool _isStatusLightRedTestDone;
        private bool _isStatusLightYellowTestDone;
        private bool _isStatusLightGreenTestDone;
        private bool _isStatusLightBlackTestDone;

        /// <summary>
        /// Used to set the light's color directly while the test runs.
        /// </summary>
        private readonly IStatusLight _statusLight;
        /// <summary>
        /// Deactivated for the duration of the test and activated again on leave.
        /// </summary>
        private readonly IStatusLightController _statusLightController;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static StatusLightTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<StatusLightTestViewModel>();

            // Maps the inherited bound members and the four color commands; the done flags are not
            // mapped here.
            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
            TypeDescriptor.MapProperty(nameof(StatusLightRedCommand), vm => vm.StatusLightRedCommand);
            TypeDescriptor.MapProperty(nameof(StatusLightYellowCommand), vm => vm.StatusLightYellowCommand);
            TypeDescriptor.MapProperty(nameof(StatusLightGreenCommand), vm => vm.StatusLightGreenCommand);
            TypeDescriptor.MapProperty(nameof(StatusLightBlackCommand), vm => vm.StatusLightBlackCommand);
        }

        public StatusLightTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            StatusLightRedCommand = new RelayCommand(HandleStatusLightRedCommand);
            StatusLightYellowCommand = new RelayCommand(HandleStatusLightYellowCommand);
            StatusLightGreenCommand = new RelayCommand(HandleStatusLightGreenCommand);
            StatusLightBlackCommand = new RelayCommand(HandleStatusLightBlackCommand);

            _statusLight = ServiceLocator.Default.GetInstance<IStatusLight>();
            _statusLightController = ServiceLocator.Default.GetInstance<IStatusLightController>();
        }

        public ICommand StatusLightRedCommand { get; private set; }
        public ICommand StatusLightYellowCommand { get; private set; }
        public ICommand StatusLightGreenCommand { get; private set; }
        public ICommand StatusLightBlackCommand { get; private set; }

        public bool IsStatusLightRedTestDone
        {
            get { return _isStatusLightRedTestDone; }
            private set
            {
                if (_isStatusLightRedTestDone != value)
                {
                    _isStatusLightRedTestDone = value;
                    OnPropertyChanged("IsStatusLightRedTestDone");
                }
            }
        }

        public bool IsStatusLightYellowTestDone
        {
            get { return _isStatusLightYellowTestDone; }
            private set
            {
                if (_isStatusLightYellowTestDone != value)
                {
                    _isStatusLightYellowTestDone = value;
                    OnPropertyChanged("IsStatusLightYellowTestDone");
                }
            }
        }

        public bool IsStatusLightGreenTestDone
        {
            get { return _isStatusLightGreenTestDone; }
            private set
            {
                if (_isStatusLightGreenTestDone != value)
                {
                    _isStatusLightGreenTestDone = value;
                    OnPropertyChanged("IsStatusLightGreenTestDone");
                }
            }
        }

        public bool IsStatusLightBlackTestDone
        {
            get { return _isStatusLightBlackTestDone; }
            private set
            {
                if (_isStatusLightBlackTestDone != value)
                {
                    _isStatusLightBlackTestDone = value;
                    OnPropertyChanged("IsStatusLightBlackTestDone");
                }
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Flags are reset before the base entry logic so that a repeated test starts with no
            // colors done.
            IsStatusLightRedTestDone = false;
            IsStatusLightYellowTestDone = false;
            IsStatusLightGreenTestDone = false;
            IsStatusLightBlackTestDone = false;

            // The automatic controller is deactivated before the test view is shown, so it is
            // inactive while the operator sets colors.
            _statusLightController.Deactivate();
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.StatusLightTest, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Reactivated before resources are released and the base leave logic runs, so the
            // light goes back to automatic control.
            _statusLightController.Activate();
            ReleaseResources();
            base.OnLeaveContext(navigationTicket);
        }

        protected override string IntroductionTitle
        {
            // The introduction and result steps share the same title and message keys.
            get { return LocalizationHelper.Translate("{StatusLightTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{StatusLightTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{StatusLightTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{StatusLightTestMessage}"); }
        }

        protected override void UpdateCurrentTestStep()
        {
            // Step names are matched as literal strings; any other step leaves IsPassEnabled as it
            // is.
            switch (CurrentTestStep)
            {
                case "Test introduction":
                    IsPassEnabled = false;
                    break;

                case "Test result":
                    IsPassEnabled = true;
                    break;

                default:
                    break;
            }
        }

        private void HandleStatusLightRedCommand()
        {
            SetStatusLightColor(StatusLightColor.Red);
            IsStatusLightRedTestDone = true;
            CheckTestsDone();
        }

        private void HandleStatusLightYellowCommand()
        {
            SetStatusLightColor(StatusLightColor.Yellow);
            IsStatusLightYellowTestDone = true;
            CheckTestsDone();
        }

        private void HandleStatusLightGreenCommand()
        {
            SetStatusLightColor(StatusLightColor.Green);
            IsStatusLightGreenTestDone = true;
            CheckTestsDone();
        }

        private void HandleStatusLightBlackCommand()
        {
            // Black maps to StatusLightColor.Off, so this step checks that the light can be turned
            // off.
            SetStatusLightColor(StatusLightColor.Off);
            IsStatusLightBlackTestDone = true;
            CheckTestsDone();
        }

        private void SetStatusLightColor(StatusLightColor color)
        {
            _statusLight.StatusLightColor = color;
        }

        private void CheckTestsDone()
        {
            // All four colors must be done; the step check keeps the continue from running again
            // once the result step has been reached, for example when the operator presses red
            // again after finishing all four.
            if (IsStatusLightRedTestDone && IsStatusLightYellowTestDone && IsStatusLightGreenTestDone &&
                IsStatusLightBlackTestDone && CurrentTestStep != "Test result")
            {
                HandleContinueCommand();
            }
        }
    }
}
