/*
 * Builds the LabX reply that lists every tolerance profile from the tolerance profile service, in
 * the service's enumeration order. Each profile is mapped to a contract profile carrying its
 * identifiers, translated name, flags, allowed units, weighing parameters and indicator.
 * Minimum-weighing data is attached only when the profile reports it as defined. A calibration
 * certificate is attached only when the profile has calibration data; otherwise those properties
 * are left unset. The loadcell settings supply the units the balance can display and the unit for
 * calibration offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using Midl = PRIRONOR.DaVinci.LabXContracts.Midl;
using RpcDecimal = PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal;
using ToleranceProfile = PRIRONOR.DaVinci.LabXContracts.Midl.ToleranceProfile;
using MinWeigh = PRIRONOR.DaVinci.LabXContracts.Midl.MinWeigh;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
	public class LabXDataReadToleranceProfilesProcessor : LabXOperationProcessor<object, Midl.ReadToleranceProfilesReply>
	{
		private readonly IToleranceProfileService _toleranceProfileService;
		private readonly ILoadcellSettings _loadcellSettings;

		public LabXDataReadToleranceProfilesProcessor(IToleranceProfileService toleranceProfileService, ILoadcellSettings loadcellSettings)
		{
			_toleranceProfileService = toleranceProfileService;
			_loadcellSettings = loadcellSettings;
		}

		protected override bool CheckParameters()
		{
			return true;
		}

		protected override void ExecuteWithCheckedParameters()
		{
			var toleranceProfiles = new List<ToleranceProfile>();

			foreach (var tolProfile in _toleranceProfileService.ToleranceProfiles)
			{
				// Allowed units are the Intersect of the balance's available display units with
				// the profile's allowed units, so order follows the available units and duplicates
				// drop out: available g, mg, kg with allowed kg, g gives g, kg. IsLocked takes
				// IsExternalModified and IsGwpApproved takes IsGwpLocked.
				var labXToleranceProfile = new ToleranceProfile
				{
					Id = tolProfile.ExternalId.ToRpcGuid(true),
					VersionId = tolProfile.ModificationId.ToRpcGuid(true),
					Name = tolProfile.Name.Translate(),
					IsDefault = tolProfile.IsDefault,
					IsLocked = tolProfile.IsExternalModified,
					IsGwpApproved = tolProfile.IsGwpLocked,
					AllowedUnits = _loadcellSettings.AvailableDisplayUnits.Intersect(tolProfile.AllowedUnits).Select(allowedUnit => allowedUnit.ToMassUnit()).ToArray(),
					WeighingSetting = new WeighingParameters
					{
						WeighingMode = tolProfile.WeighingSettings.WeighingMode.ToWeighingMode(),
						Environment = tolProfile.WeighingSettings.EnvironmentMode.ToWeighingEnvironment(),
						ValueRelease = tolProfile.WeighingSettings.ValueReleaseMode.ToValueRelease(),
						AutomaticZeroDriftCompensation = tolProfile.WeighingSettings.AutomaticZeroDriftCompensation,
						ReadabilitySetting = tolProfile.WeighingSettings.Readability.ToReadabilitySetting()
					},
					IndicatorColor = LabXValueConverter.ToToleranceProfileIndicatorColor(tolProfile.IndicatorColor),
					IndicatorText = tolProfile.IndicatorText
				};

				if (tolProfile.MinWeigh.IsDefined)
				{
					// Weighing tolerance and safety factor go through the precision-aware
					// converter and may come out null, while the expansion factor is converted
					// directly.
					var labXMinWeigh =
						new MinWeigh
						{
							MinWeighType = tolProfile.MinWeigh.MinWeighType.ToMinWeighType(),
							WeighingTolerance = ConvertValueWithPrecisionToRpcDecimal(tolProfile.MinWeigh.WeighingTolerance),
							SafetyFactor = ConvertValueWithPrecisionToRpcDecimal(tolProfile.MinWeigh.SafetyFactor),
							ExpansionFactor = tolProfile.MinWeigh.ExpansionFactor.ToRpcDecimal(),
							MinWeighRanges = GetMinWeighRanges(tolProfile),
							MinWeighCertificate = new MinWeighCertificate { CertificateNumber = tolProfile.MinWeigh.CertificateId }
						};

					labXToleranceProfile.MinWeigh = labXMinWeigh;
				}

				if (tolProfile.Calibration != null)
				{
					// Coarse and fine range fields are both filled from the same Offset and Slope,
					// with the offset expressed in the loadcell's definition unit.
					var calibration =
						new CalibrationCertificate
						{
							CertificateNumber = tolProfile.Calibration.CertificateId,
							LastCalibration = tolProfile.Calibration.CalibrationDate.ToRpcDateTime(),
							NextCalibration = tolProfile.Calibration.NextCalibration.ToRpcDateTime(),
							CoarseRangeOffset = new MassValue { Value = tolProfile.Calibration.Offset.ToRpcDecimal(), Unit = _loadcellSettings.DefinitionUnit.ToMassUnit() },
							CoarseRangeSlope = tolProfile.Calibration.Slope.ToRpcDecimal(),
							FineRangeOffset = new MassValue { Value = tolProfile.Calibration.Offset.ToRpcDecimal(), Unit = _loadcellSettings.DefinitionUnit.ToMassUnit() },
							FineRangeSlope = tolProfile.Calibration.Slope.ToRpcDecimal()
						};

					labXToleranceProfile.Certificate = calibration;
				}

				toleranceProfiles.Add(labXToleranceProfile);
			}

			// With no profiles this is an empty array, not null.
			Output.ToleranceProfiles = toleranceProfiles.ToArray();
		}

		private static RpcDecimal ConvertValueWithPrecisionToRpcDecimal(ValueWithPrecision value)
		{
			// A missing value maps to null, so the optional reply field stays empty instead of
			// failing on Value.
			if (value == null)
			{
				return null;
			}

			return LabXValueConverter.ToRpcDecimal(value.Value, value.Precision);
		}

		/// <summary>
		/// Returns one range per configured limit, capped at three because only three tare and net
		/// weight pairs exist: a MinWeighLimitsCount of 2 yields pairs 1 and 2, and 0 or less
		/// yields an empty array.
		/// </summary>
		private static MinWeighRange[] GetMinWeighRanges(IMinWeighConfiguration config)
		{
			var ranges = new List<MinWeighRange>();

			if (config.MinWeighLimitsCount > 0)
			{
				ranges.Add(GetMinWeighRanges(config.TareWeight1, config.SmallestNetWeight1));
			}

			if (config.MinWeighLimitsCount > 1)
			{
				ranges.Add(GetMinWeighRanges(config.TareWeight2, config.SmallestNetWeight2));
			}

			if (config.MinWeighLimitsCount > 2)
			{
				ranges.Add(GetMinWeighRanges(config.TareWeight3, config.SmallestNetWeight3));
			}

			return ranges.ToArray();
		}

		/// <summary>
		/// Builds one range, converting the tare and the smallest net weight each with its own
		/// precision and unit.
		/// </summary>
		private static MinWeighRange GetMinWeighRanges(Weight tareWeight, Weight smallestNetWeight)
		{
			return new MinWeighRange
			{
				Tare = new MassValue { Value = LabXValueConverter.ToRpcDecimal(tareWeight.Value, tareWeight.Precision), Unit = tareWeight.Unit.ToMassUnit() },
				SmallestNetWeight = new MassValue { Value = LabXValueConverter.ToRpcDecimal(smallestNetWeight.Value, smallestNetWeight.Precision), Unit = smallestNetWeight.Unit.ToMassUnit() }
			};
		}
	}
}
