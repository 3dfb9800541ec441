using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the RoutineTestSettings view.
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
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
