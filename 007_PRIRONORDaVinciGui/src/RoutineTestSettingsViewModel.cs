using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Settings of a routine test, shown as editor for an existing test or as wizard for a new one.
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
            RoutineTest = null;
        }

        /// <summary>
        /// The routine test being edited; null while a new test is created in the wizard.
        /// </summary>
        public BaseRoutineTest RoutineTest { get; private set; }

        public bool IsWizard { get; private set; }

        public void InitializeAsEditor(BaseRoutineTest routineTest)
        {
            RoutineTest = routineTest;
            IsWizard = false;
            OnPropertyChanged(string.Empty);
        }

        public void InitializeAsWizard()
        {
            RoutineTest = null;
            IsWizard = true;
            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Another operation wants to take over: the settings are left and the caller is told
        /// that the cancel went through.
        /// </summary>
        public void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            _guiWorker.DoTask(() =>
            {
                LeaveContext();
                cancelGuiOperationCallback(true);
            });
        }
    }
}
