/*
 * Supplies a dosing task-parameter view model whose type descriptor is built once, in the static
 * constructor, and passed to the base class by every instance. The inherited dosing properties are
 * mapped onto that descriptor before any instance exists, and the runtime guarantees this. The
 * overridden hooks add no nested view models, item values or extra important parameters of their
 * own.
 */
#region Using

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System.Collections.ObjectModel;

#endregion Using

namespace PRIRONOR.DaVinci.Gui
{
    public class TaskParametersAutomatedDosingViewModel : TaskParametersDosingViewModel
    {
        #region Fields

        /// <summary>
        /// Shared by all instances and assigned only in the static constructor.
        /// </summary>
        private static readonly ITypeDescriptor<TaskParametersAutomatedDosingViewModel> TypeDescriptor;

        #endregion Fields

        #region Constructors

        static TaskParametersAutomatedDosingViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TaskParametersAutomatedDosingViewModel>();
            // Mapping must follow descriptor creation, since it registers the inherited dosing
            // properties on this exact descriptor.
            MapTaskParametersDosingViewModelProperties(TypeDescriptor);
        }

        public TaskParametersAutomatedDosingViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ILocalization localization)
            : base(weighingTaskApplicationFacade, localization, TypeDescriptor)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void OnCreateNestedViewModels()
        {
        }

        protected override void OnSaveToTask()
        {
        }

        protected override void OnSaveItemProperties()
        {
        }

        protected override bool OnEvaluateCurrentItemParameterChanges()
        {
            // Returning false means the current item is never reported as changed here.
            return false;
        }

        protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState)
        {
        }

        protected override void OnUpdateCurrentTaskParameterValues()
        {
        }

        protected override void OnUpdateCurrentItemParameterValues()
        {
        }

        protected override bool OnEvaluateAreMoreParametersAvailable()
        {
            // Returning true reports more parameters as available in every case.
            return true;
        }

        protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
        {
            return new Collection<TaskParameterViewModel>();
        }

        #endregion Methods
    }
}
