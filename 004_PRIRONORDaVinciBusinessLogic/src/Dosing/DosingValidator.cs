/*
 * Checks a purge duration given as text by passing it, with the fixed range 1 to 900, to
 * ValidationHelper.ValidateIntegerValue and returning that helper's string.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public class DosingValidator : IDosingValidator
    {
        private const int MinPurgeDuration = 1;
        private const int MaxPurgeDuration = 900;

        public string ValidatePurgeDuration(string duration)
        {
            return ValidationHelper.ValidateIntegerValue(duration, MinPurgeDuration, MaxPurgeDuration);
        }
    }
}
