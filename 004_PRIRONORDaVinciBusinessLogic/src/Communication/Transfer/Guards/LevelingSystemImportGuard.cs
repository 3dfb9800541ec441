/*
 * Refuses the leveling warning key on import while the loadcell's inclination control behaviour is
 * AdjustmentSensor, and allows every other key.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Guards
{
    internal class LevelingSystemImportGuard : IImportGuard
    {
        private static readonly List<String> LevelingSystemSettings = new List<String>
        {
            Base.BalanceSettingsMap.LevelingWarning.DatabaseKey,
        };

        private readonly ILoadcellSettings _loadcellSettings;

        public LevelingSystemImportGuard(ILoadcellSettings loadcellSettings)
        {
            _loadcellSettings = loadcellSettings;
        }

        #region Implementation of IImportGuard

        public Boolean IsProhibited(String key)
        {
            if (LevelingSystemSettings.Contains(key) == false)
            {
                return false;
            }
            // The setting is read at each call, so a change in behaviour applies to the next key
            // checked.
            return _loadcellSettings.InclinationControlBehavior == InclinationControlBehavior.AdjustmentSensor;
        }

        #endregion
    }
}
