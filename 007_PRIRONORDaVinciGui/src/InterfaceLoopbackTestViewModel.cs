using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Test of the interfaces with loopback plugs: the test runs by itself and the operator confirms the result.
    /// </summary>
    public class InterfaceLoopbackTestViewModel : FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<InterfaceLoopbackTestViewModel> TypeDescriptor;

        static InterfaceLoopbackTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<InterfaceLoopbackTestViewModel>();

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
        }

        public InterfaceLoopbackTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.InterfaceLoopbackTest, navigationTicket);
        }

        protected override string IntroductionTitle
        {
            get { return LocalizationHelper.Translate("{InterfaceLoopbackTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{InterfaceLoopbackTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{InterfaceLoopbackTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{InterfaceLoopbackTestResultMessage}"); }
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
