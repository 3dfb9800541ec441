/*
 * Lists the method kinds a user can select; the last five members are aliases that reuse earlier
 * values.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Provides the method types which can be selected by user
  public enum SelectableMethodType
  {
    GeneralWeighing,
    GeneralWeighingWithTemplates,
    SimpleFormulation,
    SimpleFormulationWithTemplates,
    PieceCounting,
    IntervalWeighing,
    Titration,
    DensityDetermination,
    AutomatedDosing,
    AutomatedDosingWithTemplates,
    Solution,
    SolutionWithTemplates,
    Sqc,
    AdHoc,
    /// <summary>
    /// Aliases add no new values. For example, Weighing equals GeneralWeighing (0), so a switch
    /// cannot have case labels for both.
    /// </summary>
    AutomatedDosingPredefinedItems = AutomatedDosingWithTemplates,
    SimpleFormulationPredefinedItems = SimpleFormulationWithTemplates,
    SolutionPredefinedItems = SolutionWithTemplates,
    Weighing = GeneralWeighing,
    WeighingPredefinedItems = GeneralWeighingWithTemplates,
  }
}
