/*
 * Exposes the density determination item workflow's state, tare abort reason and determination
 * type. It also gives the last added item when that item's density was valid, and an asynchronous
 * cancel of the current step.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

    public interface IDensityDeterminationWeighingItemWorkflow : IWeighingItemWorkflow<DensityDeterminationWeighingItemWorkflowState>
    {
        DensityDeterminationWeighingItemWorkflowState State { get; }

        DensityDeterminationTareAbortReason TareAbortReason { get; }

        DensityDeterminationType DeterminationType { get; }

        IDensityDeterminationItem LastAddedItemIfDensityWasValid { get; }

        void CancelCurrentStepAsync();
    }
}
