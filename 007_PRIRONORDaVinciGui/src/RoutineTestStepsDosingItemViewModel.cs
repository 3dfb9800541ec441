/*
 * Turns a PowderDosingTestStep into a row for the routine test steps list. Name and Specification
 * read the step's item name and item specification while the shared service lock is held.
 * UpdateProperties turns the step's result data into a weight string and three status flags, and
 * clears them while there is no result.
 */
namespace PRIRONOR.DaVinci.Gui {
  using System;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.Utilities;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;

  public class RoutineTestStepsDosingItemViewModel : RoutineTestStepsItemViewModelBase<PowderDosingTestStep> {
    private static readonly ITypeDescriptor<RoutineTestStepsDosingItemViewModel> TypeDescriptor;


    /// <summary>
    /// The descriptor is built and mapped once for the type, before the first instance passes it to
    /// the base constructor.
    /// </summary>
    static RoutineTestStepsDosingItemViewModel() {
      TypeDescriptor = GetTypeDescriptor<RoutineTestStepsDosingItemViewModel>();

      MapProperties(TypeDescriptor);
    }


    /// <summary>
    /// ctors this instance.
    /// </summary>
    public RoutineTestStepsDosingItemViewModel(PowderDosingTestStep step, Dispatcher dispatcher)
      : base(TypeDescriptor, step, dispatcher) { }


    public override string Name {
      get {
        String result;

        // The step field is read only while the service lock is held, and it is kept in a local so
        // the scope releases the lock before the value is returned.
        using (new LockScope(ServiceLock.Instance)) {
          result = Step.ItemName;
        }

        return result;
      }
    }


    public override string Specification {
      get {
        String result;

        using (new LockScope(ServiceLock.Instance)) {
          result = Step.ItemSpecification;
        }

        return result;
      }
    }


    protected override void UpdateProperties() {
      base.UpdateProperties();

      // Missing ResultData or a result of None counts as not yet measured, so the row shows no
      // result and no status.
      if ((Step.ResultData != null) && (Step.ResultData.Result != RoutineTestStepResult.None)) {
        // For example, a NetWeight of 10.5 and a unit string of g give "10.5 g". WeightUnit.Value
        // is read without a check, so a result other than None must carry a unit.
        this.Result = Step.ResultData.NetWeight + " " + WeightUnitStringMapper.GetStringValue(Step.ResultData.WeightUnit.Value);
        this.IsResultStatusOk = Step.ResultData.Result == RoutineTestStepResult.Ok;
        this.IsResultStatusWarning = Step.ResultData.Result == RoutineTestStepResult.Warning;
        this.IsResultStatusError = Step.ResultData.Result == RoutineTestStepResult.Error;
      }
      else {
        this.Result = null;
        // The chained assignment clears all three flags, so a row loses any earlier status.
        this.IsResultStatusError = this.IsResultStatusOk = this.IsResultStatusWarning = false;
      }
    }
  }
}
