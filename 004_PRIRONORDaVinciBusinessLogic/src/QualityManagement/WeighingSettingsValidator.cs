using System;
using System.Collections.Generic;
using System.Linq;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Contains the validation logic for the WeighingSettings configuration.
    /// </summary>
    public class WeighingSettingsValidator : BaseValidator<WeighingSettingsValidator>
    {
        /// <summary>
        /// Validates if the weighing mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="loadcellSettings">An instance of ILoadcellSettings containing information about the currently
        /// attached loadcell.</param>
        /// <param name="weighingMode">The tolerance profile's weighing mode.</param>
        public string ValidateAllowedWeighingMode(ILoadcellSettings loadcellSettings, WeighingMode weighingMode)
        {
            // Delegates to the overload that takes the list of available modes.
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return ValidateAllowedWeighingMode(loadcellSettings.AvailableWeighingModes, weighingMode);
        }

        /// <summary>
        /// Validates if the weighing mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="availableWeighingModes">The available weighing modes.</param>
        /// <param name="weighingMode">The tolerance profile's weighing mode.</param>
        public string ValidateAllowedWeighingMode(IEnumerable<WeighingMode> availableWeighingModes, WeighingMode weighingMode)
        {
            ParameterHelper.ThrowIfNull(availableWeighingModes, "availableWeighingModes");

            return InternalValidate(
                () =>
                    {
                        // The value must be one the loadcell offers. An empty list rejects every
                        // mode.
                        if (!availableWeighingModes.Contains(weighingMode))
                        {
                            return LocalizationHelper.Translate("{ValidationAllowedWeighingMode}", weighingMode.TranslateEnum());
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Validates if the environment mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="loadcellSettings">An instance of ILoadcellSettings containing information about the currently
        /// attached loadcell.</param>
        /// <param name="environmentMode">The tolerance profile's environment mode.</param>
        public string ValidateAllowedEnvironmentMode(ILoadcellSettings loadcellSettings, EnvironmentMode environmentMode)
        {
            // Delegates to the overload that takes the list of available modes.
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return ValidateAllowedEnvironmentMode(loadcellSettings.AvailableEnvironmentModes, environmentMode);
        }

        /// <summary>
        /// Validates if the environment mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="availableEnvironmentModes">The available environment modes.</param>
        /// <param name="environmentMode">The tolerance profile's environment mode.</param>
        public string ValidateAllowedEnvironmentMode(IEnumerable<EnvironmentMode> availableEnvironmentModes, EnvironmentMode environmentMode)
        {
            ParameterHelper.ThrowIfNull(availableEnvironmentModes, "availableEnvironmentModes");

            return InternalValidate(
                () =>
                    {
                        // The value must be one the loadcell offers. An empty list rejects every
                        // mode.
                        if (!availableEnvironmentModes.Contains(environmentMode))
                        {
                            return LocalizationHelper.Translate("{ValidationAllowedEnvironmentMode}", environmentMode.TranslateEnum());
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Validates if the value release mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="loadcellSettings">An instance of ILoadcellSettings containing information about the currently
        /// attached loadcell.</param>
        /// <param name="valueReleaseMode">The tolerance profile's value release mode.</param>
        public string ValidateAllowedValueReleaseMode(ILoadcellSettings loadcellSettings, ValueReleaseMode valueReleaseMode)
        {
            // Delegates to the overload that takes the list of available modes.
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return ValidateAllowedValueReleaseMode(loadcellSettings.AvailableValueReleaseModes, valueReleaseMode);
        }

        /// <summary>
        /// Validates if the value release mode is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="availableValueReleaseModes">The available value release modes.</param>
        /// <param name="valueReleaseMode">The tolerance profile's value release mode.</param>
        public string ValidateAllowedValueReleaseMode(IEnumerable<ValueReleaseMode> availableValueReleaseModes, ValueReleaseMode valueReleaseMode)
        {
            ParameterHelper.ThrowIfNull(availableValueReleaseModes, "availableValueReleaseModes");

            return InternalValidate(
                () =>
                    {
                        // The value must be one the loadcell offers. An empty list rejects every
                        // mode.
                        if (!availableValueReleaseModes.Contains(valueReleaseMode))
                        {
                            return LocalizationHelper.Translate("{ValidationAllowedValueReleaseMode}", valueReleaseMode.TranslateEnum());
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Validates if the readability is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="loadcellSettings">An instance of ILoadcellSettings containing information about the currently
        /// attached loadcell.</param>
        /// <param name="readability">The tolerance profile's readability.</param>
        public string ValidateAllowedReadability(ILoadcellSettings loadcellSettings, Readability readability)
        {
            // Delegates to the overload that takes the list of available readabilities.
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return ValidateAllowedReadability(loadcellSettings.AvailableReadabilities, readability);
        }

        /// <summary>
        /// Validates if the readability is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="availableReadabilities">The available readabilities.</param>
        /// <param name="readability">The tolerance profile's readability.</param>
        public string ValidateAllowedReadability(IEnumerable<Readability> availableReadabilities, Readability readability)
        {
            ParameterHelper.ThrowIfNull(availableReadabilities, "availableReadabilities");

            return InternalValidate(
                () =>
                    {
                        // The value must be one the loadcell offers. An empty list rejects every
                        // readability.
                        if (!availableReadabilities.Contains(readability))
                        {
                            return LocalizationHelper.Translate("{ValidationAllowedReadability}", readability.TranslateEnum());
                        }

                        return null;
                    });
        }

        /// <summary>
        /// Validates if the automatic zero drift compensation is allowed by the currently attached loadcell.
        /// </summary>
        /// <param name="loadcellSettings">An instance of ILoadcellSettings containing information about the currently
        /// attached loadcell.</param>
        /// <param name="automaticZeroDriftCompensation">The tolerance profile's automatic zero drift compensation value.</param>
        public string ValidateAutomaticZeroDriftCompensation(ILoadcellSettings loadcellSettings, bool automaticZeroDriftCompensation)
        {
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");

            return InternalValidate(
                () =>
                    {
                        // When the loadcell cannot switch zero drift, the profile value must equal
                        // the loadcell's fixed value. When it can switch, any value is accepted.
                        if (!loadcellSettings.IsAutomaticZeroDriftSwitchable
                            && loadcellSettings.AutomaticZeroDrift != automaticZeroDriftCompensation)
                        {
                            return LocalizationHelper.Translate(
                                "{ValidationAutomaticZeroDriftCompensation}");
                        }

                        return null;
                    });
        }
    }
}
