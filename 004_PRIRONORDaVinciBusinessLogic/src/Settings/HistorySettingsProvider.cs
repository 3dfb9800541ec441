/*
 * Stores history settings as key/value rows in the database through the
 * HistorySettingsEntityRepository of an ISettingDal. The DAL comes from the constructor. It is
 * replaced by the SettingDal of the DaVinciDatabase from the service locator when it is null or
 * when ReadConfiguration is called. Reading a key that has no row writes the default as a new row.
 * Writing saves only when the stored text differs.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public class HistorySettingsProvider : BaseConfiguration
    {
        private ISettingDal _dal;

        public HistorySettingsProvider(ISettingDal settingDal)
        {
            _dal = settingDal;
        }

        public override void ReadConfiguration()
        {
            var database = ServiceLocator.Default.GetInstance<DaVinciDatabase>();

            if (database == null || database.SettingDal == null)
            {
                throw new InvalidOperationException("The DaVinciDatabase is not registered!");
            }

            // This replaces any DAL passed to the constructor.
            _dal = database.SettingDal;
        }

        private HistorySettingsEntity GetEntity(string key)
        {
            if (_dal == null)
            {
                // This is the lazy fallback when the constructor received null. Both public
                // methods call GetEntity before touching _dal, which AddEntity relies on.
                ReadConfiguration();
            }

            var setting = _dal.HistorySettingsEntityRepository.SelectByKey(key);
            // If several rows share a key, only the first one the repository returns is used.
            return setting.FirstOrDefault();
        }

        private void AddEntity(string key, string value)
        {
            // Each new row is stamped with the current UTC time.
            _dal.HistorySettingsEntityRepository.Create(DateTime.UtcNow, key, value);
        }

        public override string GetProperty(string propertyName, string defaultValue)
        {
            var value = GetEntity(propertyName);

            if (value == null)
            {
                // Value not stored yet, use the default
                AddEntity(propertyName, defaultValue);
            }
            else
            {
                // A stored row wins over the caller's default; for example, a stored "true" makes
                // GetProperty(key, "false") return "true", and nothing is written.
                defaultValue = value.Value;
            }

            return defaultValue;
        }

        public override void SetProperty(string propertyName, string value)
        {
            var ent = GetEntity(ParameterHelper.ThrowIfNullOrEmpty(propertyName, "propertyName"));
            if (ent == null)
            {
                AddEntity(propertyName, value);
            }
            else
            {
                // Skipping equal values avoids a database write when the setting is unchanged.
                if (ent.Value != value)
                {
                    ent.Value = value;
                    _dal.HistorySettingsEntityRepository.Save(ent);
                }
            }
        }
    }
}
