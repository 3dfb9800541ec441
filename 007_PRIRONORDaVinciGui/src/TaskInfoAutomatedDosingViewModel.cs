/*
 * Dosing task info panel for automated dosing. All dosing head status handling comes from
 * TaskInfoDosingViewModel. The static constructor registers the bindable properties once for this
 * type, and the info panel is made visible from construction.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class TaskInfoAutomatedDosingViewModel : TaskInfoDosingViewModel
    {
        private static readonly ITypeDescriptor<TaskInfoAutomatedDosingViewModel> TypeDescriptor;

        static TaskInfoAutomatedDosingViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskInfoAutomatedDosingViewModel>();
            MapProperties(TypeDescriptor);
        }

        public TaskInfoAutomatedDosingViewModel(IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService)
            : base(guiWorker, messageBoxGuiService, weighingTaskApplicationFacade, manageDosingHeadDataGuiService, TypeDescriptor)
        {
            // IsInfoVisible is not changed anywhere else for this type, so the panel stays visible
            // for the object's whole lifetime.
            IsInfoVisible = true;
        }
    }
}
