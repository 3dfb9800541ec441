/*
 * Loads and stores automatic door settings. TryToGetEntity picks the stored entity of one settings
 * type from those selected for a user id. The two Save overloads persist a batch inside one lock
 * transaction scope, casting each item to the concrete AutomaticDoorSettings, whose own Save opens
 * a further scope. The outer scope is completed only after every item was saved.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.BaseFramework;

    internal class AutomaticDoorSettingsPersistency : IAutomaticDoorSettingsPersistency
    {
        public AutomaticDoorSettingsPersistency(
            IAutomaticDoorSettingsEntityRepository entityRepository,
            ILockTransactionScopeFactory lockTransactionScopeFactory)
        {
            EntityRepository = entityRepository.ThrowIfNull(nameof(entityRepository));
            LockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull(nameof(lockTransactionScopeFactory));
        }

        public IAutomaticDoorSettingsEntityRepository EntityRepository
        {
            get; private set;
        }

        public ILockTransactionScopeFactory LockTransactionScopeFactory
        {
            get;
            private set;
        }

        public AutomaticDoorSettingsEntity TryToGetEntity(AutomaticDoorSettingsType settingsType, long? userId)
        {
            // Returns null when no entity of that type is stored for the user id, since
            // FirstOrDefault then finds no match.
            return EntityRepository.SelectByUserId(userId).FirstOrDefault(entity => entity.SettingsType == (int)settingsType);
        }

        public void Save(
            IEnumerable<IAutomaticDoorSettings> defaultSettings,
            IEnumerable<IAutomaticDoorSettings> userSettings,
            string userName)
        {
            using (var transactionScope = LockTransactionScopeFactory.CreateLockTransactionScope())
            {
                // Default settings are saved before user settings; an item that is not an
                // AutomaticDoorSettings makes the foreach cast throw.
                foreach (AutomaticDoorSettings defaultSetting in defaultSettings)
                {
                    defaultSetting.Save();
                }

                foreach (AutomaticDoorSettings userSetting in userSettings)
                {
                    userSetting.Save();
                }

                transactionScope.Complete();
            }
        }

        public void Save(IEnumerable<IAutomaticDoorSettings> settings)
        {
            using (var transactionScope = LockTransactionScopeFactory.CreateLockTransactionScope())
            {
                foreach (var userSetting in settings)
                {
                    ((AutomaticDoorSettings)userSetting).Save();
                }

                transactionScope.Complete();
            }
        }
    }
}
