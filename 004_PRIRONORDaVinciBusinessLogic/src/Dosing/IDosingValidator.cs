/*
 * Validates a purge duration given as text and returns a string result.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public interface IDosingValidator
    {
        string ValidatePurgeDuration(string duration);
    }
}
