using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Operator test for the speaker: the test plays its sounds and the operator passes or fails what he hears.
    /// </summary>
    public class SoundTestViewModel : FunctionalTestViewModel
    {
        private static readonly ITypeDescriptor<SoundTestViewModel> TypeDescriptor;

        static SoundTestViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<SoundTestViewModel>();

            TypeDescriptor.MapProperty(nameof(Title), vm => vm.Title);
            TypeDescriptor.MapProperty(nameof(Message), vm => vm.Message);
            TypeDescriptor.MapProperty(nameof(IsPassEnabled), vm => vm.IsPassEnabled);
            TypeDescriptor.MapProperty(nameof(ContinueCommand), vm => vm.ContinueCommand);
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(nameof(PassCommand), vm => vm.PassCommand);
            TypeDescriptor.MapProperty(nameof(FailCommand), vm => vm.FailCommand);
        }

        public SoundTestViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            ShowView(ViewKeys.SoundTest, navigationTicket);
        }

        protected override string IntroductionTitle
        {
            get { return LocalizationHelper.Translate("{SoundTestTitle}"); }
        }

        protected override string ResultTitle
        {
            get { return LocalizationHelper.Translate("{SoundTestTitle}"); }
        }

        protected override string IntroductionMessage
        {
            get { return LocalizationHelper.Translate("{SoundTestMessage}"); }
        }

        protected override string ResultMessage
        {
            get { return LocalizationHelper.Translate("{SoundTestResultMessage}"); }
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
