namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a provider for sample series configuration;
    /// </summary>
    public interface ISampleSeriesConfigurationProvider : ISampleSeriesConfigurationDefaultsProvider
    {
        /// <summary>
        /// Gets a flag value whether the sample series configuration is configurable or not.
        /// </summary>
        bool IsSampleSeriesConfigurable { get; }

        /// <summary>
        /// Gets or sets the current sample series configuration.
        /// </summary>
        SampleSeriesConfiguration SampleSeriesConfiguration { get; set; }
    }
}
