/*
 * Turns a TareTestStep into a row for the routine test steps list. The row label is the step's
 * ResultId. The specification is a localized text built from the expected tare value and its unit.
 * UpdateProperties shows the measured tare weight as soon as any result data exists and derives
 * the Ok, Warning and Error flags from its result.
 */
namespace PRIRONOR.DaVinci.Gui {
  using System;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.BusinessLogic.Weighing;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.Utilities;
  using PRIRONOR.Spectra.XamlBridge.Framework.Base;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;

  public class RoutineTestStepsTareItemViewModel : RoutineTestStepsItemViewModelBase<TareTestStep> {
    private static readonly ITypeDescriptor<RoutineTestStepsTareItemViewModel> TypeDescriptor;


    /// <summary>
    /// The descriptor is created and mapped once for the type, before any instance hands it to the
    /// base constructor.
    /// </summary>
    static RoutineTestStepsTareItemViewModel() {
      TypeDescriptor = GetTypeDescriptor<RoutineTestStepsTareItemViewModel>();

      MapProperties(TypeDescriptor);
    }


    /// <summary>
    /// ctors this instance.
    /// </summary>
    public RoutineTestStepsTareItemViewModel(TareTestStep step, Dispatcher dispatcher)
      : base(TypeDescriptor, step, dispatcher) { }


    public override string Name {
      get {
        String result;

        using (new LockScope(ServiceLock.Instance)) {
          // The row is labelled by the step's ResultId rather than by an item name.
          result = Step.ResultId;
        }

        return result;
      }
    }


    public override string Specification {
      get {
        String result;

        using (new LockScope(ServiceLock.Instance)) {
          // The localization key takes the formatted tare value and the unit string as arguments.
          // TareValueUnit.Value is read unguarded, so the step must carry a unit.
          result = LocalizationHelper.Translate("{RoutineTestStepsTareItemSpecification}", WeightHelper.GetFormattedWeight(Step.TareValue), WeightUnitStringMapper.GetStringValue(Step.TareValueUnit.Value));
        }

        return result;
      }
    }


    protected override void UpdateProperties() {
      base.UpdateProperties();

      // Unlike the dosing and weight rows, this branch is taken even when ResultData.Result is
      // None. The tare weight is then shown, but all three flags end up false, because None equals
      // none of Ok, Warning or Error.
      if ((Step.ResultData != null)) {
        this.Result = Step.ResultData.TareWeight + " " + WeightUnitStringMapper.GetStringValue(Step.ResultData.TareUnit.Value);
        this.IsResultStatusOk = Step.ResultData.Result == RoutineTestStepResult.Ok;
        this.IsResultStatusWarning = Step.ResultData.Result == RoutineTestStepResult.Warning;
        this.IsResultStatusError = Step.ResultData.Result == RoutineTestStepResult.Error;
      }
      else {
        this.Result = null;
        // Clearing all three flags keeps the row from showing a stale status once the result data
        // disappears.
        this.IsResultStatusError = this.IsResultStatusOk = this.IsResultStatusWarning = false;
      }
    }
  }
}
