using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the FirmwareUpdateEntry view: the update and rollback
    /// options start their scenario and hand over to the wizard.
    /// </summary>
    public class FirmwareUpdateEntryViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<FirmwareUpdateEntryViewModel> TypeDescriptor;

        static FirmwareUpdateEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdateEntryViewModel>();
            TypeDescriptor.MapProperty("UpdateCommand", vm => vm.UpdateCommand);
            TypeDescriptor.MapProperty("RollbackCommand", vm => vm.RollbackCommand);
            TypeDescriptor.MapProperty("ExitCommand", vm => vm.ExitCommand);
        }

        public FirmwareUpdateEntryViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            UpdateCommand = new RelayCommand(() => StartScenario(FirmwareUpdateScenario.ManualInstallation));
            RollbackCommand = new RelayCommand(() => StartScenario(FirmwareUpdateScenario.ManualRollback));
            ExitCommand = new RelayCommand(() => LeaveContext(new NavigationTicket("SlideOutLeft")));
        }

        public ICommand UpdateCommand { get; private set; }

        public ICommand RollbackCommand { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.FirmwareUpdateEntry, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        private void StartScenario(FirmwareUpdateScenario scenario)
        {
            ServiceLocator.Default.GetInstance<IFirmwareUpdateService>().StartScenario(scenario);
            NavigateToContext(ContextKeys.FirmwareUpdateWizard);
        }
    }
}
