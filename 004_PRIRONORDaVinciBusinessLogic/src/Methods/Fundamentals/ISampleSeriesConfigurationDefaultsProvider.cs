namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a provider for sample series configuration defaults;
    /// </summary>
    public interface ISampleSeriesConfigurationDefaultsProvider
    {
        /// <summary>
        /// Gets the default number of items to feed manually;
        /// </summary>
        int? DefaultNumberOfItemsToFeedManually { get; }
    }
}
