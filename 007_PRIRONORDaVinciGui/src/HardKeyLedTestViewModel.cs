using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Operator test for the hard key LEDs: each step lights the LEDs and the operator passes or fails what he sees.
    /// </summary>
    public class HardKeyLedTestViewModel : FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<HardKeyLedTestViewModel> TypeDescriptor;

        static HardKeyLedTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<HardKeyLedTestViewModel>();

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
        }

        public HardKeyLedTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.HardKeyLedTest, navigationTicket);
        }

        protected override string IntroductionTitle
        {
            get { return LocalizationHelper.Translate("{HardKeyLedTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{HardKeyLedTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{HardKeyLedTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{HardKeyLedTestResultMessage}"); }
        }

        protected override void UpdateCurrentTestStep()
        {
            switch (CurrentTestStep)
            {
                case "Test introduction":
                    Title = IntroductionTitle;
                    Message = IntroductionMessage;
                    IsPassEnabled = false;
                    break;
                case "Test result":
                    Title = ResultTitle;
                    Message = ResultMessage;
                    IsPassEnabled = true;
                    break;
                default:
                    break;
            }
        }
    }
}
