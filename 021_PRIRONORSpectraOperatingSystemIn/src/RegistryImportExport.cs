/*
 * Applies parsed registry entries to the live registry, or writes the current registry content of
 * listed keys through a formatter. On import, Add opens or creates the subkey and then sets or
 * deletes its values in list order, while Remove deletes the whole subtree. Export writes the
 * header, then for each existing key not marked Remove the values stored in the registry, not
 * those held in the entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Win32;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public static class RegistryImportExport
    {
        /// <summary>
        /// Keys are applied in collection order; an exception stops the loop and leaves earlier
        /// changes in place.
        /// </summary>
        public static void ImportProcessKeys(IEnumerable<RegistryKeyEntry> keyEntryCollection)
        {
            foreach(var key in keyEntryCollection)
            {
                ImportProcessKey(key);
            }
        }

        private static void ImportProcessKey(RegistryKeyEntry keyEntry)
        {
            // Throws NotSupportedException for Users before anything is changed for this key.
            var hiveKey = RegistryUtility.GetRootKey(keyEntry.Hive);

            switch (keyEntry.Operation)
            {
                case RegistryOperation.Add:
                    // CreateSubKey opens the key if it exists and creates any missing parents; the
                    // using block closes it after all values are applied.
                    using (var key = hiveKey.CreateSubKey(keyEntry.Name))
                    {
                        foreach (var value in keyEntry.Values)
                        {
                            ImportProcessValue(key, value);
                        }
                    }
                    break;

                case RegistryOperation.Remove:
                    // Key exists?
                    if (KeyExists(keyEntry.Hive, keyEntry.Name))
                    {
                        // DeleteSubKeyTree throws when the key is missing, hence the check; values
                        // listed under a removed key are ignored.
                        hiveKey.DeleteSubKeyTree(keyEntry.Name);
                    }
                    break;

                default:
                    throw new NotSupportedException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Registry operation '{0}' not supported.",
                            keyEntry.Operation));
            }
        }

        private static void ImportProcessValue(RegistryKey key, RegistryValueEntry valueEntry)
        {
            switch (valueEntry.Operation)
            {
                case RegistryOperation.Add:
                    // An empty name sets the key's default value, and the kind decides how Value
                    // is stored, e.g. an int as DWord.
                    key.SetValue(valueEntry.Name, valueEntry.Value, valueEntry.Kind);
                    break;

                case RegistryOperation.Remove:
                    // false turns a missing value into a no-op instead of an exception.
                    key.DeleteValue(valueEntry.Name, false);
                    break;

                default:
                    throw new NotSupportedException(
                        string.Format(
                                CultureInfo.InvariantCulture,
                                "Registry operation '{0}' not supported.",
                                valueEntry.Operation));
            }
        }

        public static void ExportProcessKeys(IEnumerable<RegistryKeyEntry> keyEntryCollection, RegistryFileFormatter targetFormatter)
        {
            targetFormatter.WriteHeader();
            foreach (var key in keyEntryCollection)
            {
                ExportProcessKey(key, targetFormatter);
            }
        }

        private static void ExportProcessKey(RegistryKeyEntry keyEntry, RegistryFileFormatter targetFormatter)
        {
            // Keys marked for removal have nothing to export.
            if (keyEntry.Operation == RegistryOperation.Remove)
            {
                return;
            }

            // Key exists?
            if (KeyExists(keyEntry.Hive, keyEntry.Name))
            {
                targetFormatter.WriteKey(keyEntry.Hive, keyEntry.Name);

                // Export key values
                var rootKey = RegistryUtility.GetRootKey(keyEntry.Hive);
                // Opened read-only; values are written in the order GetValueNames returns them.
                using (var key = rootKey.OpenSubKey(keyEntry.Name))
                {
                    var valueNames = key.GetValueNames();
                    foreach (var value in valueNames)
                    {
                        var valueKind = key.GetValueKind(value);
                        var valueData = key.GetValue(value);
                        // Value kinds with no case in the formatter are left out of the output.
                        targetFormatter.WriteValue(value, valueData, valueKind);
                    }
                }
            }
        }

        private static bool KeyExists(RegistryHive hive, string name)
        {
            var rootKey = RegistryUtility.GetRootKey(hive);
            // OpenSubKey returns null for a missing key, and a using block accepts null, so no
            // separate check is needed before disposal.
            using (var key = rootKey.OpenSubKey(name))
            {
                return key != null;
            }
        }
    }
}
