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
    /// Creates the item templates of the methods of every method kind.
    /// </summary>
    internal interface IMethodComponentFactory : IGeneralWeighingMethodComponentFactory, IIntervalWeighingMethodComponentFactory, IPieceCountingMethodComponentFactory, ISimpleFormulationMethodComponentFactory, ITitrationMethodComponentFactory, IDensityDeterminationMethodComponentFactory, IAutomatedDosingMethodComponentFactory, ISolutionMethodComponentFactory, ISqcWeighingMethodComponentFactory
    {
    }
}
