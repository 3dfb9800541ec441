/*
 * Holds shared path and character constants plus two lookup maps between registry hive names and
 * RegistryHive values. The parser turns hive names into enum values through HiveNameToEnum, and
 * the formatter turns them back through HiveEnumToName, so the two maps must stay mirror images.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides helper constants for the built-in registry tools.
    /// </summary>
    internal static class Constants
    {
        public const string ModulesDirectory = @"\FlashDisk\Modules";

        public const string DriverInstallTempDirectory = @"\DriverTemp";

        public const string DriverRegistryBackupFile = @"backup.reg";

        private const string RegistryNameLocalMachine = @"HKEY_LOCAL_MACHINE";
        private const string RegistryNameCurrentUser = @"HKEY_CURRENT_USER";
        private const string RegistryClassesRoot = @"HKEY_CLASSES_ROOT";

        /// <summary>
        /// Passed to TrimStart and TrimEnd in GetUnquotedString to detect a surrounding double
        /// quote.
        /// </summary>
        public static readonly char[] Quotes = new char[] { '"' };

        /// <summary>
        /// Used to strip leading backslashes from parsed key names.
        /// </summary>
        public static readonly char[] BackSlash = new char[] { '\\' };

#pragma warning disable CA1810 // Initialize reference type static fields inline
        static Constants()
#pragma warning restore CA1810 // Initialize reference type static fields inline
        {
            // Only three hives are mapped; HKEY_USERS is absent, so looking it up with the indexer
            // throws KeyNotFoundException.
            HiveNameToEnum = new Dictionary<string, RegistryHive>
            {
                { RegistryNameLocalMachine, RegistryHive.LocalMachine },
                { RegistryNameCurrentUser, RegistryHive.CurrentUser },
                { RegistryClassesRoot, RegistryHive.ClassesRoot }
            };

            // Also has no entry for RegistryHive.Users, so WriteKey throws KeyNotFoundException
            // for that hive.
            HiveEnumToName = new Dictionary<RegistryHive, string>
            {
                { RegistryHive.LocalMachine, RegistryNameLocalMachine },
                { RegistryHive.CurrentUser, RegistryNameCurrentUser },
                { RegistryHive.ClassesRoot, RegistryClassesRoot }
            };
        }

        public static readonly Dictionary<string, RegistryHive> HiveNameToEnum;

        public static readonly Dictionary<RegistryHive, string> HiveEnumToName;
    }
}
