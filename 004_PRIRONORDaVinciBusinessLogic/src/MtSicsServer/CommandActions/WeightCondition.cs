/*
 * Normal and InRange alias Available as 0; UnderloadOrOverload is 1 and NotAvailable is 2.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum WeightCondition
    {
        Available,
        Normal = Available,
        InRange = Available,
        UnderloadOrOverload,
        NotAvailable
    }
}
