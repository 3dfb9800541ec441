namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a provider for the tolerance profile configuration;
    /// </summary>
    public interface IToleranceProfileConfigurationProvider
    {
        /// <summary>
        /// Gets or sets the tolerance profile configuration;
        /// </summary>
        ToleranceProfileConfiguration ToleranceProfileConfiguration { get; set; }
    }
}
