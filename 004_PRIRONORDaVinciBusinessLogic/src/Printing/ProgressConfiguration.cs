/*
 * Counters for progress events, set only in the constructor: total items and the current item.
 * Also holds a flag that makes PrintJobWithProgressFeedback pass results straight to the caller
 * instead of offering a retry.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    public class ProgressConfiguration
    {
        public ProgressConfiguration(int totalItems, int currentItem, bool externalRetryHandling)
        {
            TotalItems = totalItems;
            CurrentItem = currentItem;
            ExternalRetryHandling = externalRetryHandling;
        }

        public int TotalItems { get; private set; }
        public int CurrentItem { get; private set; }
        public bool ExternalRetryHandling { get; private set; }
    }
}
