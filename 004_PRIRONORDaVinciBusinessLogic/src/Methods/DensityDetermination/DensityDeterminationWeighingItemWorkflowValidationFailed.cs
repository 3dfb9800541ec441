/*
 * Lists the kinds of validation failure a density determination item workflow can report.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    public enum DensityDeterminationWeighingItemWorkflowValidationFailed
    {
        UndefinedParameters,

        PlausibilityError,
        ItemParameterValidationFailed,
        PlausibilityValidationFailed,
    }
}
