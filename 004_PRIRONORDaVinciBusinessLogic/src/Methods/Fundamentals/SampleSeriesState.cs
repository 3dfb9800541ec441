namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// How far a sample series of manually fed items has come.
    /// </summary>
    public class SampleSeriesState
    {
        public SampleSeriesState(int numberOfItemsToFeedManually, int numberOfItemsUsedForStatistics)
        {
            NumberOfItemsToFeedManually = numberOfItemsToFeedManually;
            NumberOfItemsUsedForStatistics = numberOfItemsUsedForStatistics;
        }

        public int NumberOfItemsToFeedManually { get; private set; }

        public int NumberOfItemsUsedForStatistics { get; private set; }

        /// <summary>
        /// The series is complete once as many items count for the statistics as are to be fed manually.
        /// </summary>
        public bool IsCompleted
        {
            get { return NumberOfItemsUsedForStatistics >= NumberOfItemsToFeedManually; }
        }
    }
}
