/*
 * Guides the user through a touch-screen functional test by turning the base class's
 * CurrentTestStep string into a title, a message and a view. The introduction and result steps set
 * their own text and the pass button state. Any other step string shows the touch view, where one
 * of five Is*TestStep flags marks the target. MissedCommand shows the result view with a
 * missed-touch message and sets IsMissedTouch. The next Continue then clears that flag and redraws
 * the same step instead of advancing, so the user retries that touch.
 */
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class TouchTestViewModel : FunctionalTestViewModel
    {
        /// <summary>
        /// Shared descriptor; the static constructor maps every bindable property onto it by name.
        /// </summary>
        private static readonly ITypeDescriptor<TouchTestViewModel> TypeDescriptor = GetTypeDescriptor<TouchTestViewModel>();

        /// <summary>
        /// Each mapped name must match the string passed to OnPropertyChanged, or the view will not
        /// refresh that property.
        /// </summary>
        static TouchTestViewModel()
        {
            TypeDescriptor.MapProperty("Title", vm => vm.Title);
            TypeDescriptor.MapProperty("Message", vm => vm.Message);

            TypeDescriptor.MapProperty("IsPassEnabled", vm => vm.IsPassEnabled);

            TypeDescriptor.MapProperty("IsTopLeftTestStep", vm => vm.IsTopLeftTestStep);
            TypeDescriptor.MapProperty("IsTopRightTestStep", vm => vm.IsTopRightTestStep);
            TypeDescriptor.MapProperty("IsBottomRightTestStep", vm => vm.IsBottomRightTestStep);
            TypeDescriptor.MapProperty("IsBottomLeftTestStep", vm => vm.IsBottomLeftTestStep);
            TypeDescriptor.MapProperty("IsCenterTestStep", vm => vm.IsCenterTestStep);

            TypeDescriptor.MapProperty("ContinueCommand", vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("PassCommand", vm => vm.PassCommand);
            TypeDescriptor.MapProperty("FailCommand", vm => vm.FailCommand);

            TypeDescriptor.MapProperty("MissedCommand", vm => vm.MissedCommand);
        }

        /// <summary>
        /// Bound to HandleMissedCommand in the constructor.
        /// </summary>
        public ICommand MissedCommand { get; private set; }

        /// <summary>
        /// True from a missed touch until the next Continue, which then repeats the current step.
        /// </summary>
        private bool IsMissedTouch { get; set; }

        public TouchTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            MissedCommand = new RelayCommand(HandleMissedCommand);
        }

        protected override string IntroductionTitle
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestIntroductionTitle}");
            }
        }

        protected override string ResultTitle
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestResultTitle}");
            }
        }

        /// <summary>
        /// Static because it only translates a fixed key and reads no instance state.
        /// </summary>
        private static string MissedTitle
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestMissedTitle}");
            }
        }

        protected override string IntroductionMessage
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestIntroductionMessage}");
            }
        }

        protected override string ResultMessage
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestResultMessage}");
            }
        }

        private static string MissedMessage
        {
            get
            {
                return LocalizationHelper.Translate("{TouchTestMissedMessage}");
            }
        }

        /// <summary>
        /// True only when CurrentTestStep is this exact string. UpdateCurrentTestStep raises the
        /// change notification for this property and its four siblings.
        /// </summary>
        public bool IsTopLeftTestStep
        {
            get
            {
                return CurrentTestStep == "Touch test - top left";
            }
        }

        public bool IsTopRightTestStep
        {
            get
            {
                return CurrentTestStep == "Touch test - top right";
            }
        }

        public bool IsBottomRightTestStep
        {
            get
            {
                return CurrentTestStep == "Touch test - bottom right";
            }
        }

        public bool IsBottomLeftTestStep
        {
            get
            {
                return CurrentTestStep == "Touch test - bottom left";
            }
        }

        public bool IsCenterTestStep
        {
            get
            {
                return CurrentTestStep == "Touch test - center";
            }
        }

        /// <summary>
        /// For example, "Touch test - center" falls to the default branch: the TouchTest view is
        /// shown, Title, Message and IsPassEnabled keep their previous values, and IsCenterTestStep
        /// becomes true.
        /// </summary>
        protected override void UpdateCurrentTestStep()
        {
            switch (CurrentTestStep)
            {
                case "Test introduction":
                    Title = IntroductionTitle;
                    Message = IntroductionMessage;
                    IsPassEnabled = false;
                    ShowView(ViewKeys.TouchTestIntroduction, new NavigationTicket());
                    break;
                case "Test result":
                    Title = ResultTitle;
                    Message = ResultMessage;
                    IsPassEnabled = true;
                    ShowView(ViewKeys.TouchTestResult, new NavigationTicket());
                    break;
                default:
                    ShowView(ViewKeys.TouchTest, new NavigationTicket());
                    break;
            }

            // All five are raised because any of them may have changed with the step, and the view
            // must re-read them to move the target.
            OnPropertyChanged("IsTopLeftTestStep");
            OnPropertyChanged("IsTopRightTestStep");
            OnPropertyChanged("IsBottomRightTestStep");
            OnPropertyChanged("IsBottomLeftTestStep");
            OnPropertyChanged("IsCenterTestStep");
        }

        /// <summary>
        /// The flag is cleared before the base call so a missed state from an earlier run cannot
        /// carry over. The introduction view is then shown with the caller's ticket.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            IsMissedTouch = false;
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.TouchTestIntroduction, navigationTicket);
        }

        /// <summary>
        /// After a miss, clears the flag and redraws the current step without advancing. For
        /// example, a miss at top right followed by Continue shows top right again.
        /// </summary>
        protected override void HandleContinueCommand()
        {
            if (IsMissedTouch)
            {
                IsMissedTouch = false;
                UpdateCurrentTestStep();
            }
            else
            {
                base.HandleContinueCommand();
            }
        }

        /// <summary>
        /// Reuses the result view to show the missed text. IsPassEnabled is left as it was.
        /// </summary>
        private void HandleMissedCommand()
        {
            Title = MissedTitle;
            Message = MissedMessage;
            IsMissedTouch = true;
            ShowView(ViewKeys.TouchTestResult, new NavigationTicket());
        }
    }
}
