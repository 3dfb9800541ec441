namespace PRIRONOR.DaVinci.WebServiceContracts
{
    /// <summary>
    ///     Constants for the XML serialization of the contracts.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        ///     The XML namespace of the contract types (the API namespace).
        /// </summary>
        public const string XML_NAMESPACE = ServiceContractConstants.Namespace;
    }
}
