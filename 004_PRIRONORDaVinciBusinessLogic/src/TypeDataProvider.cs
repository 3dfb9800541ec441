using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Production;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic
{
    /// <summary>
    /// Provider for TypeData
    /// </summary>
    public class TypeDataProvider : BaseConfiguration
    {
        private readonly object _accessLock = new object();
        /// <summary>
        /// Holds every value read or written, so each key hits the database at most once per
        /// instance unless it is set again.
        /// </summary>
        private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
        private TypeDataDal _dal;
        private bool _permissionCheckDisabled;

        /// <summary>Initializes a new instance of the <see cref="TypeDataProvider"/> class.</summary>
        public TypeDataProvider()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TypeDataProvider"/> class.</summary>
        /// <param name="database">The DAVINCI database.</param>
        public TypeDataProvider(DaVinciDatabase database)
            : this()
        {
            // When built with a database, the service locator lookup in ReadConfiguration is
            // skipped.
            _dal = database.TypeDataDal;
        }

        /// <summary>
        /// Reads the configuration (tries to read from the database)
        /// </summary>
        public override void ReadConfiguration()
        {
            var database = ServiceLocator.Default.GetInstance<DaVinciDatabase>();
            if (database == null || database.TypeDataDal == null)
            {
                throw new InvalidOperationException("The DaVinciDatabase is not registered!");
            }

            _dal = database.TypeDataDal;
        }

        private TypeDataEntity GetEntity(string key)
        {
            // A provider built without a database resolves it lazily on first access and throws if
            // none is registered.
            if (_dal == null)
            {
                ReadConfiguration();
            }

            var entities = _dal.TypeDataEntityRepository.SelectByKey(key);
            return entities.FirstOrDefault();
        }

        private void AddEntity(string key, string value)
        {
            // AddEntity assumes _dal is set; every caller reaches it only after GetEntity, which
            // loads the data access layer first.
            _dal.TypeDataEntityRepository.Create(key, value, DateTime.UtcNow);
        }

        /// <summary>
        /// Gets a property by its name
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value of the property if found; otherwise the default value, which is then stored.</returns>
        public override string GetProperty(string propertyName, string defaultValue)
        {
            string value;

            // The cache check, the database read and the insert of a default must run under one
            // lock, or two threads could both miss and insert the same key twice.
            lock (_accessLock)
            {
                if (_cache.TryGetValue(propertyName, out value))
                {
                    return value;
                }

                var entity = GetEntity(propertyName);
                if (entity == null)
                {
                    // A missing key is stored with its default, so later reads return that value
                    // even if a different default is passed.
                    AddEntity(propertyName, defaultValue);
                    value = defaultValue;
                }
                else
                {
                    value = entity.Value;
                }

                _cache[propertyName] = value;
            }

            return value;
        }

        /// <summary>
        /// Sets a property by its name
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        public override void SetProperty(string propertyName, string value)
        {
            // The permission check runs before taking the lock, so a rejected write neither
            // touches the database nor the cache.
            if (!HasPermission() && !_permissionCheckDisabled)
            {
                throw new InvalidOperationException("TypeData cannot be changed in the current operation state!");
            }

            lock (_accessLock)
            {
                var entity = GetEntity(ParameterHelper.ThrowIfNullOrEmpty(propertyName, "propertyName"));
                if (entity == null)
                {
                    AddEntity(propertyName, value);
                }
                else if (entity.Value != value)
                {
                    entity.Value = value;
                    _dal.TypeDataEntityRepository.Save(entity);
                }

                // The cache is updated only after the database write succeeded, so a failing save
                // leaves the cached value as it was.
                _cache[propertyName] = value;
            }
        }

        /// <summary>
        /// Disables the permission check.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1822:MarkMembersAsStatic")]
        public void DisablePermissionCheck()
        {
            // Always throws, so _permissionCheckDisabled stays false and every write goes through
            // HasPermission.
            throw new InvalidOperationException("Permission check can't be disabled on device");
        }

        private static bool HasPermission()
        {
            IProductionService production;
            IDaVinciApplication app;
            IServiceModeController serviceMode;
            // Any missing service means no permission, so writes fail while these services are not
            // yet registered.
            if (!ServiceLocator.Default.TryGetInstance(out production) ||
                !ServiceLocator.Default.TryGetInstance(out app) ||
                !ServiceLocator.Default.TryGetInstance(out serviceMode))
            {
                // return false if one of the objects is not available yet
                return false;
            }

            // Writes are allowed in service state, in production mode, or while the service mode
            // controller reports IsLarsConnected.
            return app.OperationState == OperationState.Service || production.ProductionMode ||
                   serviceMode.IsLarsConnected;
        }
    }
}
