/*
 * Declares a contract with one parameterless creation method per weighing method kind. Each method
 * returns that kind's own interface, so callers get a typed method object without naming a
 * concrete class.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// IInternalMethodFactory extends this contract with CreateMethodFromEntity, which rebuilds a
  /// method from a stored MethodEntity and its templates.
  /// </summary>
  public interface IMethodFactory
  {
    IGeneralWeighingMethod CreateGeneralWeighingMethod();

    ISimpleFormulationMethod CreateSimpleFormulationMethod();

    IPieceCountingMethod CreatePieceCountingMethod();

    IIntervalWeighingMethod CreateIntervalWeighingMethod();

    ITitrationMethod CreateTitrationMethod();

    IDensityDeterminationMethod CreateDensityDeterminationMethod();

    IAutomatedDosingMethod CreateAutomatedDosingMethod();

    ISolutionMethod CreateSolutionMethod();

    ISqcWeighingMethod CreateSqcWeighingMethod();
  }
}
