/*
 * Drives a dialog popup shown while a dosing job list is being executed. Entering the navigation
 * context shows the PopupDosingJobList view, and leaving it hides that view. Its single cancel
 * command stops the executor and then leaves the Dialog scope. The static constructor registers
 * CancelCommand with the shared type descriptor, so the binding layer can find it by name.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    public class PopupDosingJobListViewModel : BaseNavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupDosingJobListViewModel> TypeDescriptor;
        private readonly IDosingJobListExecutor _dosingJobListExecutor;

        static PopupDosingJobListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupDosingJobListViewModel>();
            // The descriptor is built once per type, and the base constructor receives it for
            // every instance.
            TypeDescriptor.MapProperty(nameof(CancelCommand), vm => vm.CancelCommand);
        }

        public PopupDosingJobListViewModel(IContext context, INavigationRoot navigationRoot, IDosingJobListExecutor dosingJobListExecutor)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _dosingJobListExecutor = dosingJobListExecutor;
            CancelCommand = new RelayCommand(HandleCancelCommand);
        }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.PopupDosingJobList, navigationTicket);
        }
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.PopupDosingJobList, navigationTicket);
        }

        private void HandleCancelCommand()
        {
            // The executor is stopped before the dialog scope is left, so the run is halted even
            // if leaving the scope fails.
            _dosingJobListExecutor.StopExecuting();
            NavigationRoot.LeaveContext(ScopeKeys.Dialog);
        }
    }
}
