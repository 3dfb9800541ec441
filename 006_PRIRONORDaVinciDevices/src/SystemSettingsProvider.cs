using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;


namespace PRIRONOR.DaVinci.Devices
{
    /// <summary>
    /// Provider object that gets and sets system settings from database.
    /// </summary>
    public class SystemSettingsProvider : BaseConfiguration
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="SystemSettingsProvider"/> using a specified dal class. 
        /// </summary>
        /// <param name="settingDal">The setting dal.</param>
        /// <param name="fileSystem">The file system.</param>
        /// <exception cref="System.ArgumentNullException">fileSystem parameter is null.</exception>
        public SystemSettingsProvider(ISettingDal settingDal, IFileSystem fileSystem)
        {
            // A null settingDal is accepted here, but every database access dereferences it.
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
            
            // At first try to load the FallbackConfiguration. The Fallback Properties will be used to populate the database
            this.ReadFallbackConfiguration();

            _settingDal = settingDal;
        }

        private void ReadFallbackConfiguration()
        {
            String filePath = this.GetConfigurationFilePath();

            // Only read file first time we try to get a property value
            if (_fallbackConfiguration == null && _fileSystem.File.Exists(filePath))
            {
                _fallbackConfiguration = new FileConfiguration(_fileSystem, filePath);
                _fallbackConfiguration.ReadConfiguration();
            }

            if (_fallbackConfiguration != null )
            {
                // An empty or missing production value leaves the database value in force.
                _forceProductionMode = _fallbackConfiguration.GetProperty(ProductionKey, null);
            }
        }

        #endregion
        
        /// <summary>
        /// Implements Read configuration from physical storage.
        /// </summary>
        public override void ReadConfiguration()
        {
            this.ReadFallbackConfiguration();
        }

        private string GetConfigurationFilePath()
        {
            // use FileSystem Singleton File Path
            string filePath = _fileSystem.Catalog.ConfigurationFilePath;

            // When the catalog path does not exist, DaVinci.config next to the executing assembly
            // is used; that file may be missing too.
            if (!_fileSystem.File.Exists(filePath))
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                filePath = Path.Combine(path, "DaVinci.config");
            }

            return filePath;
        }

        private SystemSettingsEntity GetEntity(string key)
        {
            if (_settingDal == null)
            {
                // ReadConfiguration does not assign the dal, so the next line still fails when it
                // is null.
                this.ReadConfiguration();
            }

            ICollection<SystemSettingsEntity> systemSettingsEntities = _settingDal.SystemSettingsEntityRepository.SelectByKey(key);

            // If several rows share a key, only the first one is used.
            return systemSettingsEntities.FirstOrDefault();
        }

        private void AddEntity(string key, string value)
        {
            _settingDal.SystemSettingsEntityRepository.Create(DateTime.UtcNow, key, value);
        }

        #region Overrides of Configuration

        /// <summary>
        /// Gets the value of the configuration property defined in the passed key from database.
        /// The value must be text serializable. 
        /// If the property is not found within database the value defined in application configuration file will be used.
        /// </summary>
        /// <param name="propertyName">The key of the value to get.</param>
        /// <param name="defaultValue">The default value to return when key is not defined in configuration source.</param>
        /// <returns>
        /// The value for the specified key. If the key is not defined the default value is returned.
        /// </returns>
        public override string GetProperty(string propertyName, string defaultValue)
        {
            // we want to overwrite "ProductionTerminalEnabled" value
            if ( propertyName == ProductionKey )
            {
                // but only if we have got a value which get forced in internal property  
                if ( !String.IsNullOrEmpty(_forceProductionMode) )
                {
                    return _forceProductionMode;
                }
            }

            lock (_accessLock)
            {
                string propertyValue;
                // A cached value, null included, is returned without reaching the database, so
                // changes made to the database by other means stay unseen here.
                if (_cache.TryGetValue(propertyName, out propertyValue))
                {
                    return propertyValue;
                }

                var entity = this.GetEntity(propertyName);
                if (entity == null)
                {
                    if (_fallbackConfiguration != null)
                    {
                        // A value in the file replaces the caller's default, and that value is
                        // then written to the database so later reads find it there.
                        defaultValue = _fallbackConfiguration.GetProperty(propertyName, defaultValue);
                    }
                    AddEntity(propertyName, defaultValue);
                    propertyValue = defaultValue;
                }
                else
                {
                    propertyValue = entity.Value;
                }
                _cache[propertyName] = propertyValue;

                return propertyValue;
            }
        }

        /// <summary>
        /// Sets the value of the configuration property defined in the passed key to database.
        /// The value must be text serializable. 
        /// </summary>
        /// <param name="propertyName">The key of the value to set.</param>
        /// <param name="value">The value to set.</param>
        public override void SetProperty(string propertyName, string value)
        {
            // we do not want to overwrite "ProductionTerminalEnabled" value in DB, even if it's been set by the user
            if ( propertyName == ProductionKey )
            {
                if ( !String.IsNullOrEmpty(_forceProductionMode) )
                {
                    return;
                }
            }
            
            lock (_accessLock)
            {
                // An empty name throws only here, after the production check, which compares
                // against the name without validating it.
                var entity = this.GetEntity(ParameterHelper.ThrowIfNullOrEmpty(propertyName, "propertyName"));
                if (entity == null)
                {
                    AddEntity(propertyName, value);
                }
                else if (entity.Value != value)
                {
                    entity.Value = value;
                    _settingDal.SystemSettingsEntityRepository.Save(entity);
                }

                _cache[propertyName] = value;
            }
        }

        #endregion

        private const string ProductionKey = "ProductionTerminalEnabled";
        private readonly ISettingDal _settingDal;
        private IConfiguration _fallbackConfiguration;
        private string _forceProductionMode;
        private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
        private readonly object _accessLock = new object();
        private readonly IFileSystem _fileSystem;

        public bool IsPropertyPresent(string propertyName)
        {
            // Always queries the database, skipping the cache, so it is false for a key that has
            // not been read or written yet.
            return GetEntity(propertyName) != null;
        }
    }
}
