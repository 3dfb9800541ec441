/*
 * Reads a flat XML configuration file into a string dictionary and answers property lookups from
 * it, falling back to a default the caller supplies. The dictionary is static, so every instance
 * shares whichever settings were loaded last. GetProperty loads lazily on first use, and calling
 * ReadConfiguration again replaces the shared set. Writing properties is not supported.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.Spectra.BaseFramework;

    public class FileConfiguration : BaseConfiguration
    {
        /// <summary>
        /// Shared by all instances; it stays null until a read completes.
        /// </summary>
        private static Dictionary<string, string> _configSettings;

        private readonly IFileSystem _fileSystem;
        private readonly string _configurationFilePath;

        public FileConfiguration(IFileSystem fileSystem, string configurationFilePath)
        {
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
            _configurationFilePath = configurationFilePath;
        }

        public override void ReadConfiguration()
        {
            if (_fileSystem.File.Exists(_configurationFilePath) == false)
            {
                // Thrown before any parsing, so a missing file never replaces settings that are
                // already loaded.
                throw new InvalidOperationException(StringHelper.Format("The configuration file {0} could not be found in the folder {1}.", "DaVinci.config", _configurationFilePath));
            }

            var configSettings = new Dictionary<string, string>();
            XDocument xDoc = XDocument.Load(_configurationFilePath);

            // Only direct children of the root element become settings, each keyed by its local
            // name with its text as the value. Children with empty text are skipped. A repeated
            // name makes Add throw ArgumentException, which leaves the previous settings in place
            // because the assignment below is never reached.
            var configFileAppSettings = xDoc.Elements().FirstOrDefault();
            if (configFileAppSettings != null)
            {
                foreach (var appSetting in configFileAppSettings.Elements())
                {
                    if (appSetting != null && string.IsNullOrEmpty(appSetting.Value) == false)
                    {
                        configSettings.Add(appSetting.Name.LocalName, appSetting.Value);
                    }
                }
            }

            _configSettings = configSettings;
        }

        public override string GetProperty(string propertyName, string defaultValue)
        {
            if (_configSettings == null)
            {
                ReadConfiguration();
            }

            string propertyValue;
            if (_configSettings.TryGetValue(propertyName, out propertyValue))
            {
                return propertyValue;
            }

            return defaultValue;
        }

        public override void SetProperty(string propertyName, string value)
        {
            throw new InvalidOperationException();
        }
    }
}
