/*
 * Checks calibration information input and returns a translated error message, or null when the
 * input is acceptable. Each check runs inside InternalValidate, so the English instance builds
 * messages in English and the CultureScope instance builds them in the current culture.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.DdkWrapper;
using PRIRONOR.DaVinci.Base.Localization;
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    public class CalibrationInformationValidator : BaseValidator<CalibrationInformationValidator>
    {
        /// <summary>
        /// Validates the certificateId for CalibrationInfomations.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="existingNames">The existing names.</param>
        /// <returns></returns>
        public string ValidateCertificateId(string name, IEnumerable<string> existingNames)
        {
            return InternalValidate(() =>
                {
                    // The length check, with bounds 1 and 32, runs first, and any message it
                    // returns is handed back at once. Uniqueness is only tested for a name that
                    // passes it.
                    string ret = ValidationHelper.ValidateTextLength(name, 1,32);

                    if (ret != null)
                    {
                        return ret;
                    }
                    // Existing names are compared after Translate on both sides. Names whose
                    // translated text matches therefore count as duplicates. A null existingNames
                    // skips the uniqueness test.
                    if (existingNames != null && existingNames.Any(p => p.Translate() == name.Translate()))
                    {
                        return ValidationHelper.HasToBeUniqueMessage;
                    }
                    return null;
                });
        }

        public string ValidateDescription(string description)
        {
            return InternalValidate(() => ValidationHelper.ValidateTextLength(description, 32));
        }

        public string ValidateCalibrationTypeChange(ICalibrationInformation calibration, CalibrationType newValue)
        {
            // The null check sits outside InternalValidate, so a null calibration throws instead
            // of producing a message.
            ParameterHelper.ThrowIfNull(calibration, "calibration");
            return InternalValidate(() =>
            {
                var currentValue = calibration.CalibrationType;
                // A change is rejected only for a stored (not new) calibration whose type really
                // changes to or from Undefined. For example, Undefined to another type gives the
                // message. A change between two defined types, or any change on a new calibration,
                // returns null.
                if (!calibration.IsNew
                  && (currentValue != newValue)
                  && ((currentValue == CalibrationType.Undefined)
                  || (newValue == CalibrationType.Undefined)))
                {
                    return "{ValidationCalibrationTypeChange}".Translate(currentValue, newValue);
                }
                return null;
            });
        }
    }
}
