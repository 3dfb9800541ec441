using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the ServiceMenu view.
    /// </summary>
    public class ServiceMenuViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<ServiceMenuViewModel> TypeDescriptor;

        private readonly PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.ISampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;
        private readonly GuiServices.Weighing.IWeighingGuiService _weighingGuiService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly PRIRONOR.Spectra.BaseFramework.Threading.IWorker _guiWorker;

        static ServiceMenuViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ServiceMenuViewModel>();
        }

        public ServiceMenuViewModel(IContext context, INavigationRoot navigationRoot, PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger.ISampleChangerAdjustmentApplicationFacade sampleChangerAdjustmentApplicationFacade, GuiServices.Weighing.IWeighingGuiService weighingGuiService, IMessageBoxGuiService messageBoxGuiService, PRIRONOR.Spectra.BaseFramework.Threading.IWorker guiWorker)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _sampleChangerAdjustmentApplicationFacade = sampleChangerAdjustmentApplicationFacade;
            _weighingGuiService = weighingGuiService;
            _messageBoxGuiService = messageBoxGuiService;
            _guiWorker = guiWorker;
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
