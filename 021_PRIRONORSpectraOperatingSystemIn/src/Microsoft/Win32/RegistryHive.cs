namespace Microsoft.Win32
{
    /// <summary>
    /// Represents the possible top-level nodes of the registry.
    /// </summary>
    public enum RegistryHive
    {
        /// <summary>
        /// Numbering is local to this enum; Users has no name mapping and GetRootKey rejects it.
        /// </summary>
        ClassesRoot = 0,
        CurrentUser = 1,
        LocalMachine = 2,
        Users = 3
    }
}
