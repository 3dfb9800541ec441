/*
 * Exposes a read-only dosing head result.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IDosingHeadResultProvider
    {
        IDosingHeadResult DosingHeadResult { get; }
    }
}
