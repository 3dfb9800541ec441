using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Operator test for dead pixels: the screen is filled step by step and the operator passes or fails what he sees.
    /// </summary>
    public class DeadPixelTestViewModel : FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<DeadPixelTestViewModel> TypeDescriptor;

        static DeadPixelTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<DeadPixelTestViewModel>();

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
        }

        public DeadPixelTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.DeadPixelTestIntroduction, navigationTicket);
        }

        protected override string IntroductionTitle
        {
            get { return LocalizationHelper.Translate("{DeadPixelTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{DeadPixelTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{DeadPixelTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{DeadPixelTestResultMessage}"); }
        }

        protected override void UpdateCurrentTestStep()
        {
            switch (CurrentTestStep)
            {
                case "Test introduction":
                    Title = IntroductionTitle;
                    Message = IntroductionMessage;
                    IsPassEnabled = false;
                    ShowView(ViewKeys.DeadPixelTestIntroduction, new NavigationTicket());
                    break;
                case "Test result":
                    Title = ResultTitle;
                    Message = ResultMessage;
                    IsPassEnabled = true;
                    ShowView(ViewKeys.DeadPixelTestResult, new NavigationTicket());
                    break;
                default:
                    ShowView(ViewKeys.DeadPixelTest, new NavigationTicket());
                    break;
            }
        }
    }
}
