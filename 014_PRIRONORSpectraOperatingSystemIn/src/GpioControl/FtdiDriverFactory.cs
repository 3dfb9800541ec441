namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    /// <summary>
    /// Defines the <see cref="FtdiDriverFactory" />
    /// </summary>
    internal class FtdiDriverFactory : IFtdiDriverFactory
    {
        /// <summary>
        /// The CreateFtdiDriver
        /// </summary>
        /// <returns>The <see cref="IFtdiDriver"/></returns>
        public IFtdiDriver CreateFtdiDriver()
        {
            // A new, unopened adapter on every call; nothing is shared between callers.
            return new FtdiDriverAdapter();
        }
    }
}
