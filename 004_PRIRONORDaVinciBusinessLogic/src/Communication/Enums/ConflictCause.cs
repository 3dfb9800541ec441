/*
 * Lists the causes of import conflicts: software version, capacity, method replacement, import
 * restriction and user management.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Enums
{
    public enum ConflictCause
    {
        DifferentSWVersion,

        TestsExceedBalanceCapacity, 
        TestWeightsExceedBalanceCapacity,

        ReplaceExistingMethod,
        ExistingLftMethodCannotBeReplaced,
        ImportRestrictionsOnGwpBalance,
        UserManagementChanged,
    }
}
