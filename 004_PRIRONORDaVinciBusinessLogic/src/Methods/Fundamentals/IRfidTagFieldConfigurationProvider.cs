namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a provider for RFID tag field configuration;
    /// </summary>
    public interface IRfidTagFieldConfigurationProvider
    {
        /// <summary>
        /// Gets or sets the RFID tag field configuration;
        /// </summary>
        RfidTagFieldConfiguration RfidTagFieldConfiguration { get; set; }
    }
}
