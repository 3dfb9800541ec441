/*
 * Holds how many items are fed by hand in a sample series, as a nullable int.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class SampleSeriesConfiguration
    {
        public SampleSeriesConfiguration(int? numberOfItemsToFeedManually)
        {
            NumberOfItemsToFeedManually = numberOfItemsToFeedManually;
        }
        public int? NumberOfItemsToFeedManually { get; set; }

        public SampleSeriesConfiguration ChangeNumberOfItemsToFeedManually(int? numberOfItemsToFeedManually)
        {
            // Uses lifted comparison on int?: null against 5 counts as a change and gives a new
            // object, while null against null or 5 against 5 returns this.
            if (NumberOfItemsToFeedManually != numberOfItemsToFeedManually)
            {
                return new SampleSeriesConfiguration(numberOfItemsToFeedManually);
            }
            return this;
        }
    }
}
