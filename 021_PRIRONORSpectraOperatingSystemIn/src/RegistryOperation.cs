namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Specifies the operation to perform on a registry entry.
    /// </summary>
    public enum RegistryOperation
    {
        /// <summary>
        /// Adds or updates the entry.
        /// </summary>
        Add = 0,

        /// <summary>
        /// Removes the entry.
        /// </summary>
        Remove = 1
    }
}
