/*
 * Edits test weights while a routine test or an adjustment is running. A caller first picks the
 * mode with one of the two PrepareToShow methods, whose shared Init keeps the caller's list of new
 * weights and takes the required nominal weight, unit and class from its first entry. The same
 * list object is the editor's weight source, is extended with the stored service weights for
 * selection, grows and shrinks as weights are added or removed, and is cleared on discard. Before
 * saving, the weights in that list are checked against the rules of the active mode, and any
 * failure is explained in a warning box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// An editor variant whose new weights live only in the caller's list until saved, and which
  /// applies extra checks depending on whether a routine test or an adjustment is running.
  /// </summary>
  public class TestWeightEditorDuringExecutionViewModel : TestWeightEditorViewModel
  {
    #region Fields

    /// <summary>
    /// The constructor also hands these services to the base class; these copies are what this
    /// class uses itself.
    /// </summary>
    private readonly ITestWeightService _testWeightService;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ILocalization _localization;

    /// <summary>
    /// Set by Init to the caller's list, not to a copy, so additions, removals and clearing here
    /// change the caller's list too. It stays null until a PrepareToShow method has run.
    /// </summary>
    private IList<ITestWeight> _newWeightsToAdd;
    /// <summary>
    /// Taken from the first weight in the list; in a routine test, only a weight with exactly this
    /// value and the same unit counts as having the right nominal weight.
    /// </summary>
    private decimal _requiredNominalWeight;
    private PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit _requiredNominalWeightUnit;

    /// <summary>Contains the weight class the weights that are used in a weighing process must have.</summary>
    private WeightClass _requiredWeightClass;

    /// <summary>
    /// At most one of the two flags is true after a PrepareToShow call; before any call both are
    /// false, and then CheckCanSave applies only the base checks.
    /// </summary>
    private bool _isDuringRoutineTestExecution;

    private bool _isDuringAdjustmentExecution;

    #endregion


    #region Constructors

    public TestWeightEditorDuringExecutionViewModel(IContext context, INavigationRoot navigationRoot,
      IPermissionService permissionService, IToleranceProfileService toleranceProfileService,
      ISelectionService selectionService,
      ITestWeightService testWeightService, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
      : base(context, navigationRoot, permissionService, toleranceProfileService, selectionService,
        testWeightService, messageBoxGuiService, localization)
    {
      _testWeightService = ParameterHelper.ThrowIfNull(testWeightService, "testWeightService");
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      _localization = ParameterHelper.ThrowIfNull(localization, "localization");
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Must run before the editor is used, because several overrides read the list that Init
    /// stores.
    /// </summary>
    public void PrepareToShowDuringTestExecution(IList<ITestWeight> newTestWeightsToAdd)
    {
      _isDuringRoutineTestExecution = true;
      _isDuringAdjustmentExecution = false;

      Init(newTestWeightsToAdd);
    }

    public void PrepareToShowDuringAdjustmentExecution(IList<ITestWeight> newTestWeightsToAdd)
    {
      _isDuringAdjustmentExecution = true;
      _isDuringRoutineTestExecution = false;

      Init(newTestWeightsToAdd);
    }

    #endregion


    #region Overrides

    public override string ContentFrameKey
    {
      get { return FrameKeys.TestWeightEditorDuringExecutionContent; }
    }

    public override bool IsShownDuringTestOrAdjustmentExecution
    {
      get { return true; }
    }

    protected override string ViewKey
    {
      get { return ViewKeys.TestWeightEditorDuringExecution; }
    }

    protected override string SubViewKey
    {
      get { return ViewKeys.WeightSelectionDuringExecution; }
    }

    /// <summary>
    /// Concat reads the new-weights list when the result is enumerated, so weights added later
    /// still appear. It needs a PrepareToShow call first, because the list is null until then.
    /// </summary>
    protected override IEnumerable<ITestWeight> AvailableTestWeights
    {
      get { return _testWeightService.TestWeights.Concat(_newWeightsToAdd); }
    }

    /// <summary>
    /// Returns the same list object, so the base editor and this class always see the same new
    /// weights.
    /// </summary>
    protected override IList<ITestWeight> LoadTestWeightSource()
    {
      return _newWeightsToAdd;
    }

    protected override IList<WeightClass> LoadAvailableTestClasses()
    {
      IList<WeightClass> availableTestClasses = base.LoadAvailableTestClasses();
      // An adjustment requires no class (its new weight has none, and no class ranks below that):
      // every class is offered.
      if(_isDuringAdjustmentExecution) return availableTestClasses;
      // Only classes equal to or better than the required one are offered.
      return availableTestClasses.Where(wc => wc.IsEqualOrBetterThan(_requiredWeightClass)).ToList();
    }

    /// <summary>
    /// An empty selection counts as valid. The base checks run first. An adjustment also needs a
    /// set actual weight and a valid calibration date; each failure shows its own warning and stops
    /// the check.
    /// </summary>
    protected override bool CheckSelectedTestWeightValid()
    {
      if(SelectedTestWeight == null) return true;

      if(!base.CheckSelectedTestWeightValid()) return false;

      if(_isDuringAdjustmentExecution)
      {
        ITestWeight testWeight = SelectedTestWeight.TestWeight;

        if(!testWeight.ActualWeight.HasValue)
        {
          _messageBoxGuiService.ShowWarningMessage(_localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
            _localization.Translate("{TestWeightEditorEnterActualWeightMessageBoxMessage}"));
          return false;
        }

        if(!AdjustmentValidation.IsCalibrationDateValidForAdjustment(testWeight))
        {
          _messageBoxGuiService.ShowWarningMessage(_localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
            _localization.Translate("{TestWeightEditorInvalidNextCalibrationDateMessageBoxMessage}"));
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Base rules come first; only the check for the active mode runs after them.
    /// </summary>
    protected override bool CheckCanSave()
    {
      if (!base.CheckCanSave()) return false;
      if(_isDuringAdjustmentExecution && !CheckWeightsValidDuringAdjustment(_newWeightsToAdd)) return false;
      if(_isDuringRoutineTestExecution && !CheckWeightsValidDuringTest(_newWeightsToAdd)) return false;
      return true;
    }

    /// <summary>
    /// An individual or combined weight gets the required class, and any class chosen before is
    /// replaced. Other weight types keep their class. The weight is then appended to the shared
    /// list.
    /// </summary>
    protected override void OnTestWeightAdded(ITestWeight testWeight)
    {
      IIndividualTestWeight individualTestWeight = testWeight as IIndividualTestWeight;
      if(individualTestWeight != null)
        individualTestWeight.WeightClass = _requiredWeightClass;

      ICombinedTestWeight combinedTestWeight = testWeight as ICombinedTestWeight;
      if(combinedTestWeight != null)
        combinedTestWeight.WeightClass = _requiredWeightClass;

      _newWeightsToAdd.Add(testWeight);
    }

    protected override void OnTestWeightRemoved(ITestWeight testWeight)
    {
      _newWeightsToAdd.Remove(testWeight);
    }

    /// <summary>
    /// Clears the caller's list before the base discard runs.
    /// </summary>
    protected override void DiscardAllChanges()
    {
      _newWeightsToAdd.Clear();
      base.DiscardAllChanges();
    }

    #endregion


    #region Non-Public Methods

    /// <summary>
    /// An empty list gives a required weight of 0 grams and an undefined class. A first weight of
    /// 200 g gives a required weight of 200 in grams, and its class becomes the minimum class.
    /// </summary>
    private void Init(IList<ITestWeight> newWeightsToAdd)
    {
      _newWeightsToAdd = newWeightsToAdd;

      ITestWeight firstTestWeight = newWeightsToAdd.FirstOrDefault();

      _requiredNominalWeight = firstTestWeight?.NominalWeight ?? 0;
      _requiredNominalWeightUnit = firstTestWeight?.NominalWeightUnit ?? Devices.MtRpc.Weighing.WeightUnit.Gram;
      _requiredWeightClass = firstTestWeight?.WeightClass ?? WeightClass.Undefined;
    }

    /// <summary>
    /// Passes when at least one weight meets both the nominal and the class rule. Each condition
    /// line is added only when no weight meets that part alone. An empty list adds both lines.
    /// </summary>
    private bool CheckWeightsValidDuringTest(IList<ITestWeight> testWeights)
    {
      // need at least a single valid test weight

      if(_newWeightsToAdd.Count == 0 || _newWeightsToAdd.Count(WeightIsValidForTest) < 1)
      {
        List<string> errorMessages = new List<string>();

        // Nominal weights must match exactly in value and unit: with 200 g required, a weight
        // entered as 0.2 kg fails this test.
        if(testWeights.Count(NominalWeightIsValidForTest) < 1)
        {
          string formattedNominalWeight = WeightHelper.FormatNotMeasuredWeight(_requiredNominalWeight, _requiredNominalWeightUnit, "---");
          errorMessages.Add(_localization.Translate("{TestWeightEditorInvalidDataMessageBoxCondition1}", formattedNominalWeight));
        }

        if(testWeights.Count(WeightClassIsValidForTest) < 1)
        {
          string formattedWeightClass = WeightClassStringMapper.GetTranslation(_requiredWeightClass);
          errorMessages.Add(_localization.Translate("{TestWeightEditorInvalidDataMessageBoxCondition2}", formattedWeightClass));
        }

        _messageBoxGuiService.ShowWarningMessage(_localization.Translate("{TestWeightEditorInvalidDataMessageBoxTitle}"),
            _localization.Translate("{TestWeightEditorInvalidDataMessageBoxMessage}",
              string.Join(Environment.NewLine, errorMessages.Select(c => "- " + c).ToArray())));

        // At this point at least one of the test weights is invalid
        return false;
      }

      return true;
    }

    /// <summary>
    /// Passes when at least one weight is valid for an adjustment. Otherwise a line is added for
    /// each part that no weight meets: nominal range, actual range or calibration date.
    /// </summary>
    private bool CheckWeightsValidDuringAdjustment(IList<ITestWeight> testWeights)
    {
      // need at least a single valid test weight
      if (testWeights.Count == 0 || testWeights.Count(AdjustmentValidation.IsTestWeightValidForAdjustment) < 1)
      {
        List<string> errorMessages = new List<string>();

        if (testWeights.Count(AdjustmentValidation.IsNominalWeightValidForAdjustment) < 1)
        {
          // The allowed range is always shown in grams, whatever unit the weights use.
          decimal minimalTestWeightValue = AdjustmentValidation.GetMinimalAdjustmentWeight(Devices.MtRpc.Weighing.WeightUnit.Gram);
          decimal maximalTestWeightValue = AdjustmentValidation.GetMaximalAdjustmentWeight(Devices.MtRpc.Weighing.WeightUnit.Gram);
          errorMessages.Add(_localization.Translate("{TestWeightEditorEnterNominalWeightRangeMessageBoxMessage}", minimalTestWeightValue, maximalTestWeightValue, Devices.MtRpc.Weighing.WeightUnit.Gram));
        }

        if (testWeights.Count(AdjustmentValidation.IsActualWeightValidForAdjustment) < 1)
        {
          decimal minimalActualWeightValue = AdjustmentValidation.GetMinimalAdjustmentWeight(Devices.MtRpc.Weighing.WeightUnit.Gram);
          decimal maximalActualWeightValue = AdjustmentValidation.GetMaximalAdjustmentWeight(Devices.MtRpc.Weighing.WeightUnit.Gram);
          errorMessages.Add(_localization.Translate("{TestWeightEditorEnterActualWeightRangeMessageBoxMessage}", minimalActualWeightValue, maximalActualWeightValue, Devices.MtRpc.Weighing.WeightUnit.Gram));
        }

        if (testWeights.Count(AdjustmentValidation.IsCalibrationDateValidForAdjustment) < 1)
        {
          errorMessages.Add(_localization.Translate("{TestWeightEditorInvalidNextCalibrationDateMessageBoxMessage}"));
        }

        _messageBoxGuiService.ShowWarningMessage(_localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
            _localization.Translate("{TestWeightEditorInvalidDataMessageBoxMessage}",
              string.Join(Environment.NewLine, errorMessages.Select(c => "- " + c).ToArray())));

        // At this point at least one of the test weights is invalid
        return false;
      }
      return true;
    }

    /// <summary>
    /// One weight must meet both rules; the failure message checks them one at a time across all
    /// weights.
    /// </summary>
    private bool WeightIsValidForTest(ITestWeight testWeight)
    {
      return NominalWeightIsValidForTest(testWeight) && WeightClassIsValidForTest(testWeight);
    }

    private bool NominalWeightIsValidForTest(ITestWeight testWeight)
    {
      return testWeight.NominalWeight == _requiredNominalWeight && testWeight.NominalWeightUnit.Equals(_requiredNominalWeightUnit);
    }

    private bool WeightClassIsValidForTest(ITestWeight testWeight)
    {
      // A weight of a better class than the required one is accepted as well.
      return testWeight.WeightClass.IsEqualOrBetterThan(_requiredWeightClass);
    }

    #endregion
  }
}
