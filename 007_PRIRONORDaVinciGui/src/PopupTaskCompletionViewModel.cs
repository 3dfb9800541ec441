using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupTaskCompletion view: the task in completion
    /// prints its protocol on request and is then completed (the next task starts) or returned to
    /// work.
    /// </summary>
    public class PopupTaskCompletionViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupTaskCompletionViewModel> TypeDescriptor;

        static PopupTaskCompletionViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupTaskCompletionViewModel>();
            TypeDescriptor.MapProperty("PrintProtocolCommand", vm => vm.PrintProtocolCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
        }

        public PopupTaskCompletionViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            PrintProtocolCommand = new RelayCommand(() => ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>().PrintProtocol());
            ConfirmCommand = new RelayCommand(() => Finish(facade => facade.FinishCompleteAndStartTask()));
            CancelCommand = new RelayCommand(() => Finish(facade => facade.CancelCompleteTask()));
        }

        public ICommand PrintProtocolCommand { get; private set; }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.PopupTaskCompletion, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        private void Finish(Action<IWeighingTaskApplicationFacade> finish)
        {
            var facade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker").DoTask(() => ServiceLock.Instance.DoSafe(() => finish(facade)));
            LeaveContext();
        }
    }
}
