/*
 * Null-tolerant wrappers over ResultWeight formatting. A null weight returns the caller's
 * notDefinedValue unchanged. Otherwise the call passes to the weight's own Format or
 * FormatForLimitedSpace with the same arguments.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public static class ResultWeightExtensions
    {
        public static string TryFormat(this ResultWeight weight, string notDefinedValue)
        {
            if (weight == null)
            {
                return notDefinedValue;
            }

            return weight.Format(notDefinedValue);
        }

        public static string TryFormatForLimitedSpace(this ResultWeight weight, string notDefinedValue, int availableSpaceInDigits)
        {
            if (weight == null)
            {
                return notDefinedValue;
            }

            return weight.FormatForLimitedSpace(notDefinedValue, availableSpaceInDigits);
        }
    }
}
