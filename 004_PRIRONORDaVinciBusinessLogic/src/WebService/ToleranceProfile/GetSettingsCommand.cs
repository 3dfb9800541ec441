/*
 * Answers a web-service request for one tolerance profile's settings, looked up by its translated
 * display name. Execute validates the name, finds the single matching profile in the
 * quality-management service and passes it to GetToleranceProfile, which copies it into the
 * contract type. Helper methods build the calibration certificate and minimum-weigh parts and
 * return null when those parts are absent. The loadcell settings are read only to narrow the
 * allowed units to what the loadcell can display. A missing or unknown name comes back as an Error
 * response rather than an exception.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    using System;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.QualityManagement;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.DaVinci.Base.Localization;

    internal class GetSettingsCommand : SyncCommand<GetSettingsRequest, GetSettingsResponse>
    {
        private readonly PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService _toleranceProfileService;
        /// <summary>
        /// Used only to intersect the profile's allowed units with the units the loadcell can
        /// display.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        public GetSettingsCommand(PRIRONOR.DaVinci.BusinessLogic.QualityManagement.IToleranceProfileService toleranceProfileService, ILoadcellSettings loadcellSettings)
        {
            // Both dependencies are rejected here if null, so Execute and the helpers use them
            // without further checks.
            _toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
        }

        public override GetSettingsResponse Execute(GetSettingsRequest request)
        {
            string toleranceProfileName = request.ToleranceProfileName;
            // Validate returns null when the mandatory-input check passes and a formatted message
            // for ToleranceProfileName otherwise; the null test below relies on that.
            string errorMessage = WebServiceValidation.Validate("ToleranceProfileName", () =>
                ValidationHelper.ValidateMandatoryInput(toleranceProfileName));

            if (null == errorMessage)
            {
                // Matches on the translated name, so clients must send the name as shown in the
                // current language, compared case-sensitively by string.Equals; if two profiles
                // translate to the same text, SingleOrDefault throws instead of choosing one.
                var requestedToleranceProfile = _toleranceProfileService.ToleranceProfiles.SingleOrDefault(profile => LocalizationHelper.Translate(profile.Name).Equals(toleranceProfileName));

                if (null != requestedToleranceProfile)
                {
                    var response = new GetSettingsResponse();
                    response.ToleranceProfile = GetToleranceProfile(requestedToleranceProfile);
                    response.Outcome = Outcome.Success;

                    return response;
                }

                // Reached only when the name passed validation but matched no profile; reusing
                // errorMessage lets both failures share the single Error response below.
                errorMessage = WebServiceValidation.GetFormatedParameterError("ToleranceProfileName", WebServiceValidationResources.ToleranceProfileDoesNotExist, toleranceProfileName);
            }

            return new GetSettingsResponse() { ErrorMessage = errorMessage, Outcome = Outcome.Error };
        }

        private WebServiceContracts.ToleranceProfile.ToleranceProfile GetToleranceProfile(IToleranceProfile toleranceProfile)
        {
             // Each enum goes through ToWebServiceContract. AllowedUnits keeps only units both
             // allowed by the profile and offered by the loadcell, in the profile's order: a
             // profile allowing g, kg and ct on a loadcell offering g and mg yields just g.
             PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile.ToleranceProfile responseToleranceProfile = new 
                           WebServiceContracts.ToleranceProfile.ToleranceProfile
            {
                Name = LocalizationHelper.Translate(toleranceProfile.Name),
                ScreenMarkColor = toleranceProfile.IndicatorColor.ToWebServiceContract(),
                ScreenMarkText = toleranceProfile.IndicatorText,
                EnvironmentMode = toleranceProfile.EnvironmentMode.ToWebServiceContract(),
                WeighingMode = toleranceProfile.WeighingMode.ToWebServiceContract(),
                ValueReleaseMode = toleranceProfile.ValueReleaseMode.ToWebServiceContract(),
                DisplayReadability = toleranceProfile.Readability.ToWebServiceContract(),
                ZeroDriftCompensation = toleranceProfile.AutomaticZeroDriftCompensation,
                AllowedUnits = toleranceProfile.AllowedUnits.Intersect(_loadcellSettings.AvailableDisplayUnits).Select(unit => unit.ToWebServiceContract()).ToArray(),
                CalibrationCertificateInfo = GetCalibrationCertificateInfo(toleranceProfile.Calibration),
                MinWeighProfile = GetMinWeighProfile(toleranceProfile.MinWeigh)
             };
             return responseToleranceProfile;
        }

        /// <summary>
        /// Returns null when the profile has no calibration; otherwise both dates are cut to their
        /// date part, so a time of 14:30 is sent as midnight of the same day, and missing dates
        /// stay null.
        /// </summary>
        private static CalibrationCertificateInfo GetCalibrationCertificateInfo(ICalibrationInformation calibrationInformation)
        {
            if (null != calibrationInformation)
            {
                var calibrationCertificateInfo = new CalibrationCertificateInfo
                {
                    CertificateId = calibrationInformation.CertificateId,
                    CalibrationDate = calibrationInformation.CalibrationDate == null ? (DateTime?)null : calibrationInformation.CalibrationDate.Value.Date,
                    NextCalibrationDate = calibrationInformation.NextCalibration == null ? (DateTime?)null : calibrationInformation.NextCalibration.Value.Date,
                };
                return calibrationCertificateInfo;
            }
            return null;
        }

        /// <summary>
        /// Returns null both for a missing configuration and for one that is not defined, so
        /// clients see no min-weigh block in either case. Tolerance gets a percent suffix, so a
        /// formatted value of 0.5 becomes "0.5 %"; a null tolerance or safety factor becomes an
        /// empty string, while ExpansionFactor is always formatted.
        /// </summary>
        private static MinWeighProfile GetMinWeighProfile(IMinWeighConfiguration minWeighConfiguration)
        {
            if ((null != minWeighConfiguration) && (minWeighConfiguration.IsDefined))
            {
                var weighProfile = new MinWeighProfile
                {
                    CertificateId = minWeighConfiguration.CertificateId,
                    MinWeighType = GetMinWeighType(minWeighConfiguration.MinWeighType),
                    WeighingTolerance = minWeighConfiguration.WeighingTolerance != null ? StringHelper.Format("{0} %", minWeighConfiguration.WeighingTolerance.GetFormattedValue()) : string.Empty,
                    SafetyFactor = minWeighConfiguration.SafetyFactor != null ? StringHelper.Format("{0}", minWeighConfiguration.SafetyFactor.GetFormattedValue()) : string.Empty,
                    ExpansionFactor = StringHelper.Format("{0}", minWeighConfiguration.ExpansionFactor),
                    MinWeighLimits = GetMinWeighLimits(minWeighConfiguration)
                };
                return weighProfile;
            }
            return null;
        }

        /// <summary>
        /// Maps each of the four supported types to its localized label; any other value throws
        /// NotSupportedException, which nothing in this class catches, so it escapes Execute
        /// instead of becoming an Error response.
        /// </summary>
        private static string GetMinWeighType(MinWeighType minWeighType)
        {
            switch (
            minWeighType)
            {
                case MinWeighType.DynamicUser:
                    return LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeUser}");
                case MinWeighType.FixedStaticTare:
                    return LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticMT}");
                case MinWeighType.FixedStaticExternalUnknownMethod:
                    return LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeStaticThirdParty}");
                case MinWeighType.FixedDynamic:
                    return LocalizationHelper.Translate("{SystemSettingsToleranceProfileMinWeighViewMinWeighTypeDynamic}");
                default:
                    {
                        // Invariant culture keeps the exception text independent of the current
                        // language.
                        string exceptionMessage = string.Format(System.Globalization.CultureInfo.InvariantCulture, "MinWeigh type {0} is not supported.", minWeighType);
                        throw new NotSupportedException(exceptionMessage);
                    }
            }
        }

        /// <summary>
        /// Expects MinWeighLimitsCount to be at least one, since slot 0 is filled unconditionally.
        /// Each further tare and smallest-net pair is read only when the count reaches its
        /// position: a count of 2 gives pair 1 and pair 2 and never reads pair 3.
        /// </summary>
        private static WebServiceContracts.ToleranceProfile.MinWeighLimit[] GetMinWeighLimits(Devices.QualityManagement.IMinWeighConfiguration minWeighConfiguration)
        {
            var minWeigLimits = new WebServiceContracts.ToleranceProfile.MinWeighLimit[minWeighConfiguration.MinWeighLimitsCount];
            minWeigLimits[0] = GetMinWeighLimit(minWeighConfiguration.TareWeight1, minWeighConfiguration.SmallestNetWeight1);

            if (minWeighConfiguration.MinWeighLimitsCount > 1)
            {
                minWeigLimits[1] = GetMinWeighLimit(minWeighConfiguration.TareWeight2, minWeighConfiguration.SmallestNetWeight2);
            }

            if (minWeighConfiguration.MinWeighLimitsCount > 2)
            {
                minWeigLimits[2] = GetMinWeighLimit(minWeighConfiguration.TareWeight3, minWeighConfiguration.SmallestNetWeight3);
            }

            return minWeigLimits;
        }

        /// <summary>
        /// Both weights are sent as text from GetFormattedWeight, so the response carries display
        /// strings rather than numeric values.
        /// </summary>
        private static WebServiceContracts.ToleranceProfile.MinWeighLimit GetMinWeighLimit(Devices.Utilities.Weight tareWeight, Devices.Utilities.Weight smallestNetWeight)
        {
            string formattedTareValue = tareWeight.GetFormattedWeight();
            string formattedSmallestNetValue = smallestNetWeight.GetFormattedWeight();
            var minWeighLimit = new WebServiceContracts.ToleranceProfile.MinWeighLimit { TareWeight = formattedTareValue, SmallestNetWeight = formattedSmallestNetValue };
            return minWeighLimit;
        }
    }
}
