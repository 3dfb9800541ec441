/*
 * Turns a WeightTestStep into a row for the routine test steps list. The row is labelled by its
 * ResultId. The specification is the formatted nominal weight with its unit, and the result is the
 * measured net weight with its unit. When the step uses internal weights, both Specification and
 * Result show a fixed dash string instead, while the Ok, Warning and Error flags are still set
 * from the result.
 */
namespace PRIRONOR.DaVinci.Gui {
  using System;
  using System.Diagnostics.CodeAnalysis;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.BusinessLogic.Weighing;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.Utilities;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;


  public class RoutineTestStepsWeightItemViewModel : RoutineTestStepsItemViewModelBase<WeightTestStep> {
    #region Attributes

    private static readonly ITypeDescriptor<RoutineTestStepsWeightItemViewModel> TypeDescriptor;
    /// <summary>
    /// This placeholder replaces both the nominal weight and the measured weight whenever internal
    /// weights are used.
    /// </summary>
    private const String InvisibleValue = "---------";

    #endregion


    /// <summary>
    /// The descriptor is created and mapped once for the type, before the first instance passes it
    /// to the base constructor.
    /// </summary>
    static RoutineTestStepsWeightItemViewModel() {
      TypeDescriptor = GetTypeDescriptor<RoutineTestStepsWeightItemViewModel>();

      MapProperties(TypeDescriptor);
    }


    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public RoutineTestStepsWeightItemViewModel(WeightTestStep step, Dispatcher dispatcher)
      : base(TypeDescriptor, step, dispatcher) { }


    public override String Name {
      get {
        String result;

        using (new LockScope(ServiceLock.Instance)) {
          result = Step.ResultId;
        }

        return result;
      }
    }


    public override String Specification {
      get {
        // The early return inside the using block still releases the lock, because the scope is
        // disposed on every exit path.
        using (new LockScope(ServiceLock.Instance)) {
          if (Step.AreInternalWeightsUsed) {
            return InvisibleValue;
          }

          // For example, a formatted nominal weight of 200.0 and a unit string of g give "200.0
          // g". NominalWeightUnit.Value is read without a check, so the step must carry a unit.
          return WeightHelper.GetFormattedWeight(Step.NominalWeight) + " " + WeightUnitStringMapper.GetStringValue(Step.NominalWeightUnit.Value);
        }
      }
    }


    protected override void UpdateProperties() {
      base.UpdateProperties();
      // Step is read once into a local; a null step falls through to the cleared state below.
      var step = Step;

      if (step != null) {
        // Missing ResultData or a result of None leaves the row empty, as in the dosing row.
        if ((step.ResultData != null) && (step.ResultData.Result != RoutineTestStepResult.None)) {
          if (step.AreInternalWeightsUsed) {
            this.Result = InvisibleValue;
          }
          else {
            this.Result = step.ResultData.NetWeight + " " + WeightUnitStringMapper.GetStringValue(step.ResultData.WeightUnit.Value);
          }

          this.IsResultStatusOk = step.ResultData.Result == RoutineTestStepResult.Ok;
          this.IsResultStatusWarning = step.ResultData.Result == RoutineTestStepResult.Warning;
          this.IsResultStatusError = step.ResultData.Result == RoutineTestStepResult.Error;
          // The return skips the reset below, which runs for a null step, for missing data and for
          // a None result.
          return;
        }
      }

      this.Result = null;
      this.IsResultStatusError = this.IsResultStatusOk = this.IsResultStatusWarning = false;
    }
  }
}
