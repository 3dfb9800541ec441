using Microsoft.Win32;
using System;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides utility functions for the built-in interfaces of PRIRONOR.Spectra.Registry.
    /// </summary>
    public static class RegistryUtility
    {
        /// <summary>
        /// Returns the specific chosen registry root entry.
        /// </summary>
        /// <param name="hive">Name of the registry root</param>
        /// <returns><see cref="RegistryKey"/></returns>
        public static RegistryKey GetRootKey(RegistryHive hive)
        {
            // Only the three hives mapped in Constants are supported; Users throws.
            var hiveValue = hive;
            switch (hiveValue)
            {
                case RegistryHive.LocalMachine:
                    return Registry.LocalMachine;
                case RegistryHive.CurrentUser:
                    return Registry.CurrentUser;
                case RegistryHive.ClassesRoot:
                    return Registry.ClassesRoot;
                default:
                    throw new NotSupportedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "The supplied Registry Hive value {0} is not supported",
                            hive));
            }
        }
    }
}
