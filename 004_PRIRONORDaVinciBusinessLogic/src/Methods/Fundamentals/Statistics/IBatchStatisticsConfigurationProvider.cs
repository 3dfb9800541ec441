namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    using Database;

    /// <summary>
    /// Interface implemented by an object that provides the batch statistics configuration
    /// </summary>
    public interface IBatchStatisticsConfigurationProvider
    {
        /// <summary>
        /// Gets or sets the batch statistics configuration.
        /// </summary>
        BatchStatisticsConfiguration BatchStatisticsConfiguration { get; set; }
    }
}
