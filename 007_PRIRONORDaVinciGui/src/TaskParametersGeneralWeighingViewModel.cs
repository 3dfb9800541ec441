/*
 * Supplies the general-weighing variant of the task parameters view model, which adds no
 * parameters of its own. Every save, state and value hook is left empty, change evaluation never
 * reports an item change, and no additional important parameters are added. Its only logic decides
 * the display layout from the ID parameter count reported by the base class. That count is
 * compared with the maximum number of visible task parameters, and on a small display it is used
 * directly as the important-parameter count. The static constructor registers the descriptor's
 * mappings before the first instance passes that descriptor to the base constructor.
 */
using System;
using System.Collections.ObjectModel;

using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;


namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Represents the GUI logic for the task parameters if the method type
  /// is general weighing.
  /// </summary>
  public class TaskParametersGeneralWeighingViewModel : TaskParametersViewModel
  {
    /// <summary>
    /// Descriptor for this type, created once per type and passed to the base constructor after the
    /// static constructor has registered mappings on it.
    /// </summary>
    private static readonly ITypeDescriptor<TaskParametersGeneralWeighingViewModel> TypeDescriptor
      = GetTypeDescriptor<TaskParametersGeneralWeighingViewModel>();

    static TaskParametersGeneralWeighingViewModel()
    {
      // Only the mappings MapProperties supplies are registered, because this view model exposes
      // no parameter properties of its own.
      MapProperties(TypeDescriptor);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TaskParametersGeneralWeighingViewModel" />
    /// class.
    /// </summary>
    /// <param name="weighingTaskApplicationFacade">A reference to the weighing task application facade.</param>
    /// <param name="localization">A reference to the localization service layer.</param>
    public TaskParametersGeneralWeighingViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
                                                  ILocalization localization )
      : base( weighingTaskApplicationFacade, localization, TypeDescriptor )
    {
    }

    /// <summary cref="TaskParametersViewModel.OnCreateNestedViewModels" />
    protected override void OnCreateNestedViewModels()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnSaveToTask" />
    protected override void OnSaveToTask()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnSaveItemProperties" />
    protected override void OnSaveItemProperties()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnEvaluateCurrentItemParameterChanges" />
    protected override Boolean OnEvaluateCurrentItemParameterChanges()
    {
      // General weighing has no item parameters, so the current item is never reported as changed.
      return false;
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateAllParameterLabelTexts" />
    protected override void OnUpdateAllParameterLabelTexts()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterStates" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because this method must match the signature of the abstract base class. Furthermore, the parameter is required in derived classes (where it is really used).")]
    protected override void OnUpdateCurrentTaskParameterStates( ParameterState globalTaskParameterState )
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterStates" />
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Because we have a lot of states here.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Because this method must match the signature of the abstract base class. Furthermore, the parameter is required in derived classes (where it is really used).")]
    protected override void OnUpdateCurrentItemParameterStates( ParameterState globalItemParameterState )
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentTaskParameterValues" />
    protected override void OnUpdateCurrentTaskParameterValues()
    {
    }

    /// <summary cref="TaskParametersViewModel.OnUpdateCurrentItemParameterValues" />
    protected override void OnUpdateCurrentItemParameterValues()
    {
    }

    /// <summary cref="Task{T}.OnEvaluateAreMoreParametersAvailable" />
    protected override Boolean OnEvaluateAreMoreParametersAvailable()
    {
      // More parameters are available only when the ID parameters outnumber the visible slots. For
      // example, 3 ID parameters with a maximum of 2 visible gives true, while 2 with a maximum of
      // 2 gives false.
      Int32 idParametersCount = EvaluateIdParametersCount();
      return idParametersCount > EvaluateMaxVisibleTaskParameterCount();
    }

    /// <summary cref="Task{T}.OnEvaluateImportantParametersCountForSmallDisplay" />
    protected override Int32 OnEvaluateImportantParametersCountForSmallDisplay()
    {
      // On a small display the important parameters are just the ID parameters, because no
      // method-specific parameter is added.
      return EvaluateIdParametersCount();
    }

    /// <summary cref="TaskParametersViewModel.GetAdditionalImportantTaskParameters" />
    protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters()
    {
      // A new empty collection is returned on each call, so nothing extra is listed and callers
      // share no instance.
      return new Collection<TaskParameterViewModel>();
    }
  }
}
