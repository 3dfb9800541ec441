namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a provider for product expiry configuration;
    /// </summary>
    public interface IProductExpiryConfigurationProvider
    {
        /// <summary>
        /// Gets or sets the product mode;
        /// </summary>
        /// <remarks>
        /// Changing the ProductMode raises the ProductChanged event;
        /// </remarks>
        ProductionMode ProductionDateMode { get; set; }

        /// <summary>
        /// Gets or sets the number of expiry days;
        /// </summary>
        /// <remarks>
        /// Changing the ExpiryDays property raises a ProductChanged event;
        /// </remarks>
        int ExpiryDays { get; set; }

        /// <summary>
        /// Gets or sets the expiry mode for the configuration; 
        /// </summary>
        /// <remarks>
        /// Changing the ExpiryMode raises a ProductChanged event;
        /// </remarks>
        ExpiryMode ExpiryDateMode { get; set; }
    }
}
