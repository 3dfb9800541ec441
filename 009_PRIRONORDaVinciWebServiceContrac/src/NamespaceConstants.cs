namespace PRIRONOR.DaVinci.WebServiceContracts
{
    /// <summary>
    ///     The wrapper namespaces of the message contracts, one per API version.
    /// </summary>
    public static class NamespaceConstants
    {
        /// <summary>
        ///     The namespace of API version V03.
        /// </summary>
        public const string XprXsrV03 = ServiceContractConstants.Namespace;
    }
}
