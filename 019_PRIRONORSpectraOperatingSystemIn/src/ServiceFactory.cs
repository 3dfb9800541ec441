namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Creates operating system services outside the service locator; each call returns a new
    /// instance that the caller disposes.
    /// </summary>
    public static class ServiceFactory
    {
        public static INetworkService CreateNetworkService()
        {
            return new NetworkService();
        }

        public static IBacklightControlService CreateBacklightControlService()
        {
            return new BacklightControlService();
        }

        public static IStatusLightService CreateStatusLightService()
        {
            return new StatusLightService();
        }

        public static IUsbFunctionService CreateUsbFunctionService()
        {
            return new UsbFunctionService();
        }
    }
}
