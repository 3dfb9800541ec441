/*
 * Adds a read-only automated dosing state to the dosing weighing item workflow it inherits from.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;

    public interface IAutomatedDosingWeighingItemWorkflow : IDosingWeighingItemWorkflow
    {
        AutomatedDosingWeighingItemWorkflowState State { get; }
    }
}
