/*
 * Supplies automatic feeder defaults: number of items to feed, plausibility limits, whether the
 * feeder is discharged, and an optional feed rate.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public interface IAutomaticFeederConfigurationDefaultsProvider
    {
        int DefaultAutomaticFeederNumberOfItemsToFeed { get; }

        int DefaultAutomaticFeederPlausibilityLimits { get; }

        bool DefaultAutomaticFeederIsDischarged { get; }

        FeedRate? DefaultAutomaticFeederFeedRate { get; }
    }
}
