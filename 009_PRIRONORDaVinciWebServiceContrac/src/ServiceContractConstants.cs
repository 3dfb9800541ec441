namespace PRIRONOR.DaVinci.WebServiceContracts
{
    #pragma warning disable 1591 // just constants
    /// <summary>
    ///     Constants for the service contracts.
    /// </summary>
    public static class ServiceContractConstants
    {
        /// <summary>
        ///     This is the URL 'namespace' of the API. It is also the prefix for task names (action names) in SOAP messages.
        /// </summary>
        public const string Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03";

        /// <summary>
        ///     Path of the web service on the balance.
        /// </summary>
        public const string WebServicePath = "PRIRONOR/Laboratory/Balance/XprXsr";

        /// <summary>
        /// Client type name for this contract set. It matches the last segment of WebServicePath,
        /// so the two must be changed together.
        /// </summary>
        public const string WebServiceClientType = "XprXsr";

        /// <summary>
        /// Version tag of this contract set. It matches the final segment of Namespace, so a
        /// version change must update both.
        /// </summary>
        public const string WebServiceVersion = "V03";
    }
}
