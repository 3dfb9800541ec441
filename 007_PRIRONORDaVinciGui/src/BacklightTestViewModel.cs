using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Operator test for the display backlight: each step changes the brightness and the operator passes or fails it.
    /// </summary>
    public class BacklightTestViewModel : FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<BacklightTestViewModel> TypeDescriptor;

        static BacklightTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<BacklightTestViewModel>();

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
        }

        public BacklightTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.BacklightTestIntroduction, navigationTicket);
        }

        protected override string IntroductionTitle
        {
            get { return LocalizationHelper.Translate("{BacklightTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{BacklightTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{BacklightTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{BacklightTestResultMessage}"); }
        }

        protected override void UpdateCurrentTestStep()
        {
            switch (CurrentTestStep)
            {
                case "Test introduction":
                    Title = IntroductionTitle;
                    Message = IntroductionMessage;
                    IsPassEnabled = false;
                    ShowView(ViewKeys.BacklightTestIntroduction, new NavigationTicket());
                    break;
                case "Test result":
                    Title = ResultTitle;
                    Message = ResultMessage;
                    IsPassEnabled = true;
                    ShowView(ViewKeys.BacklightTestResult, new NavigationTicket());
                    break;
                default:
                    ShowView(ViewKeys.BacklightTest, new NavigationTicket());
                    break;
            }
        }
    }
}
