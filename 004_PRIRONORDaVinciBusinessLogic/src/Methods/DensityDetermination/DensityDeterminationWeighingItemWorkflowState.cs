/*
 * Enumerates the states of the density determination item workflow. The steps run through start
 * and parameter confirmation, zeroing, taring and an aborted-tare state. Weighing has one or two
 * steps, each with a confirmation-pending state, and is followed by density confirmation.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    public enum DensityDeterminationWeighingItemWorkflowState
    {
        StartAndParameterConfirmationPending1Of2,

        StartAndParameterConfirmationPending2Of2,

        ZeroingConfirmationPending,

        Zeroing,
        
        TaringConfirmationPending,
        
        Taring,

        TaringAborted,

        WeighingConfirmationPending1Of1,

        Weighing1Of1,

        WeighingConfirmationPending1Of2,
        
        Weighing1Of2,
        
        WeighingConfirmationPending2Of2,

        Weighing2Of2,

        DensityConfirmationPending,
        /// <summary>
        /// The members from Finished onward are implicitly numbered after
        /// DensityConfirmationPending, so inserting a member earlier in the list shifts all their
        /// numeric values.
        /// </summary>
        Finished,
        WeightInLiquid,
        ItemParameters,
        NewWorkflow,
        Tare,
        Weighing,
        Weight,
        WeightInAir,
        WeightInAirAborted,
        WeightInLiquidAborted,
        Zero,
    }
}
