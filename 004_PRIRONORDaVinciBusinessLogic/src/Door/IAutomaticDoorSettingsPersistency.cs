/*
 * Internal storage for door settings. It exposes the entity repository and the lock transaction
 * scope factory it works through. It saves settings sets either as one list or split into default
 * settings and one named user's settings, and it looks up a stored entity by settings type and an
 * optional user id.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    internal interface IAutomaticDoorSettingsPersistency
    {
        IAutomaticDoorSettingsEntityRepository EntityRepository { get; }
        ILockTransactionScopeFactory LockTransactionScopeFactory { get; }

        void Save(IEnumerable<IAutomaticDoorSettings> settings);

        void Save(
            IEnumerable<IAutomaticDoorSettings> defaultSettings,
            IEnumerable<IAutomaticDoorSettings> userSettings,
            string userName);

        AutomaticDoorSettingsEntity TryToGetEntity(AutomaticDoorSettingsType settingsType, long? userId);
    }
}
