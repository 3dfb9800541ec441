/*
 * Validates a dosing position configuration by throwing InvalidOperationException whenever it may
 * not be applied. The constructor flag is fixed for the instance and is checked first, so an
 * instance built with false rejects every configuration whatever its flags hold. Only after that
 * are the vial detection, safe position and fine adjustment flags checked against each other.
 */
using System;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    public class DosingPositionConfigurationValidator : IMethodConfigurationValidator<DosingPositionConfiguration>
    {
        #region Constructors/Destructor

        /// <summary>Initializes a new instance of the <see cref="DosingPositionConfigurationValidator"/> class.</summary>
        public DosingPositionConfigurationValidator(bool isDosingPositionConfigurable) {
            _isDosingPositionConfigurable = isDosingPositionConfigurable;
        }

        #endregion

        #region Fields

        private readonly bool _isDosingPositionConfigurable;

        #endregion

        #region IMethodConfigurationValidator Members

        /// <summary>Validation function.</summary>
        /// <param name="configuration">The dosing position configuration.</param>
        [UsedImplicitly]
        public void Validate(DosingPositionConfiguration configuration) {
            if (_isDosingPositionConfigurable == false) {
                throw new InvalidOperationException("Dosing position cannot be configured without " +
                                                    "an installed Q3 dosing module.");
            }

            // Vial detection requires the safe position: detection on with safe position off
            // throws, while detection off passes this check whatever the safe position is.
            if (configuration.IsVialDetectEnabled && configuration.IsSafePositionEnabled == false) {
                throw new InvalidOperationException("With enabled vial detection the safe position " +
                                                    "must be enabled.");
            }

            // Fine adjustment is only allowed with vial detection. Detection off with fine
            // adjustment on throws; detection off with fine adjustment off passes.
            if (configuration.IsVialDetectEnabled == false && configuration.IsVialDetectFineAdjustmentEnabled) {
                throw new InvalidOperationException("With disabled vial detection the vial detection " +
                                                    "position fine adjustment must also be disabled.");
            }
        }

        #endregion
    }
}
