/*
 * Reads and writes the external adjustment weight definition through an injected settings object,
 * converting the unit between the WeightUnit enum and the ushort kept in settings.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class MtSicsAdjustmentConfiguration : IMtSicsAdjustmentConfiguration
    {
        #region Fields

        /// <summary>
        /// Configuration element for the adjustment settings.
        /// </summary>
        private readonly IAdjustmentSettings _adjustmentSettings;

        #endregion

        #region Constructors

        /// <param name="adjustmentSettings">Configuration of the adjustment actions.</param>
        public MtSicsAdjustmentConfiguration(IAdjustmentSettings adjustmentSettings)
        {
            _adjustmentSettings = ParameterHelper.ThrowIfNull(adjustmentSettings, "adjustmentSettings");
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Load external adjustment weight definition from the adjustment settings
        /// </summary>
        public AdjustmentWeight LoadExternalAdjustmentWeightDefinition()
        {
            // A new AdjustmentWeight is built on each call from the current settings, so it
            // reflects the most recent save; the stored number is cast back to WeightUnit.
            return new AdjustmentWeight(_adjustmentSettings.ExternalAdjustmentWeightModificationId, 
                                        _adjustmentSettings.ExternalAdjustmentWeightValue, 
                                        (WeightUnit)_adjustmentSettings.ExternalAdjustmentWeightUnit);
        }

        /// <summary>
        /// Save external adjustment weight definition in the adjustment settings
        /// </summary>
        public void SaveExternalAdjustmentWeightDefinition(decimal weightToBeUsed, WeightUnit unit)
        {
            // Each save gets a fresh modification id, even when the value and unit are unchanged,
            // so a loaded definition's id identifies the save it came from.
            _adjustmentSettings.ExternalAdjustmentWeightModificationId = Guid.NewGuid();
            _adjustmentSettings.ExternalAdjustmentWeightValue = weightToBeUsed;
            // Stored as ushort; the cast in LoadExternalAdjustmentWeightDefinition turns it back
            // into a WeightUnit.
            _adjustmentSettings.ExternalAdjustmentWeightUnit = (ushort)unit;
        }

        #endregion
    }
}
