namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The factory reset strategy; the value is the native strategy code.
    /// </summary>
    public enum FactoryReset
    {
        Registry = 0,
        RegistryAndFlashDisk = 1
    }
}
