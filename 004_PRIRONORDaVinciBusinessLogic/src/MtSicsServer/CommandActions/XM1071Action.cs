/*
 * Handles the XM1071 SICS command, which lists, reads, creates or edits tolerance profiles
 * depending on how many arguments it receives. Execute dispatches on the argument count. With no
 * arguments it lists every profile, with one it returns a single profile, and with ten it runs
 * CreateOrEditEntry inside a ServiceAuditTrailUserScope. Each branch turns a
 * SicsCommandErrorException into its own error code and any other exception into OperationFailed.
 * CreateOrEditEntry parses and validates the ten arguments in a fixed order and stops at the first
 * bad one. It then applies them to a new or existing profile and saves it through the tolerance
 * profile service, calling Reset on the entry before throwing when a later validation fails.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XM1071Action : SicsCommandActionBase
	{
		/// <summary>
		/// Supplies the display units, the allowed weighing options and the legal-for-trade flag
		/// that limit what a profile may hold and what is reported for it.
		/// </summary>
		private readonly ILoadcellSettings _loadcellSettings;
		private readonly IToleranceProfileService _toleranceProfileService;

		public XM1071Action(ILoadcellSettings loadcellSettings, IToleranceProfileService toleranceProfileService)
		{
			ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
			ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");

			_loadcellSettings = loadcellSettings;
			_toleranceProfileService = toleranceProfileService;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Message returned in command specific error OperationFailed")]
		public override void Execute(SicsCommand command, CommandSender responseSender)
		{
			// The argument count alone selects the operation; any count other than 0, 1 or 10 gets
			// InvalidNumberOfParameters.
			switch (command.ParseArgumentList().Count)
			{
				case 0:
				{
					try
					{
						ListEntries(responseSender);
					}
					catch (SicsCommandErrorException e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(e.ErrorCode, e.Message));
					}
					catch (Exception e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(e.Message)));
					}
				}
					break;
				case 1:
				{
					try
					{
						ulong profileId;
						if (!command.TryGetUInt64Argument(0, out profileId))
						{
							SendResponseInvalidParameter(responseSender, "ID");
							// This break leaves the switch after the error response, so no profile
							// lookup is attempted for an unparsable ID.
							break;
						}

						// An unknown ID makes GetToleranceProfile throw InvalidId, which the catch
						// below turns into an error response.
						IToleranceProfile toleranceProfile = GetToleranceProfile(profileId);
						ListEntry(responseSender, toleranceProfile, true);
					}
					catch (SicsCommandErrorException e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(e.ErrorCode, e.Message));
					}
					catch (Exception e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(e.Message)));
					}
				}
					break;
				case 10:
				{
					try
					{
						// The scope is disposed only after CreateOrEditEntry returns or throws, so
						// it spans every change and save made there.
						using (new ServiceAuditTrailUserScope())
						{
							CreateOrEditEntry(command, responseSender);
						}
					}
					catch (SicsCommandErrorException e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(e.ErrorCode, e.Message));
					}
					catch (Exception e)
					{
						responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(e.Message)));
					}
				}
					break;
				default:
					responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidNumberOfParameters, "Invalid number of parameters specified."));
					break;
			}
		}

		/// <summary>
		/// Built once from the command name and shared by every instance through Descriptor.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1071");

		public override SicsCommandDescriptor Descriptor
		{
			get { return CommandDescriptor; }
		}

		/// <summary>
		/// Each profile is sent as a "B" line, and a separate bare "A" ends the list. With no
		/// profiles, only "A" is sent.
		/// </summary>
		private void ListEntries(CommandSender responseSender)
		{
			_toleranceProfileService.ToleranceProfiles.DoForEach(x => ListEntry(responseSender, x, false));
			responseSender(Descriptor.CommandName, "A");
		}

		/// <summary>
		/// Builds one response line in this order: status, ID, translated quoted name, calibration
		/// ID (0 if none), default flag, unit flags, weighing mode, environment mode, value release
		/// mode, zero drift flag, readability. After the status this matches the argument order
		/// CreateOrEditEntry reads.
		/// </summary>
		private void ListEntry(CommandSender responseSender, IToleranceProfile toleranceProfile, bool isLastResponse)
		{
			IWeighingSettings weighingSettings = toleranceProfile.WeighingSettings;

			// Only units that both the loadcell can display and the profile allows are reported,
			// so the listed flags can be narrower than the profile's own set.
			IEnumerable<WeightUnit> allowedUnits = _loadcellSettings.AvailableDisplayUnits.Intersect(toleranceProfile.AllowedUnits);

			// Enums go out as their integer values and numbers are formatted with the invariant
			// culture, so the line does not depend on the server locale.
			string response = new SicsCommandBuilder()
				.AddArgument(isLastResponse ? "A" : "B")
				.AddArgument(toleranceProfile.ProfileId.CastToULong().ToString(CultureInfo.InvariantCulture))
				.AddQuotedArgument(LocalizationHelper.Translate(toleranceProfile.Name))
				.AddArgument(toleranceProfile.CalibrationId != null ? toleranceProfile.CalibrationId.Value.CastToULong().ToString(CultureInfo.InvariantCulture) : "0")
				.AddArgument(toleranceProfile.IsDefault ? "1" : "0")
				.AddArgument(ToleranceProfile.ConvertWeightUnitsToFlags(allowedUnits).CastToUInt().ToString(CultureInfo.InvariantCulture))
				.AddArgument(((int) weighingSettings.WeighingMode).ToString(CultureInfo.InvariantCulture))
				.AddArgument(((int) weighingSettings.EnvironmentMode).ToString(CultureInfo.InvariantCulture))
				.AddArgument(((int) weighingSettings.ValueReleaseMode).ToString(CultureInfo.InvariantCulture))
				.AddArgument(weighingSettings.AutomaticZeroDriftCompensation ? "1" : "0")
				.AddArgument(((int) weighingSettings.Readability).ToString(CultureInfo.InvariantCulture))
				.BuildArguments();

			responseSender(Descriptor.CommandName, response);
		}

		/// <summary>
		/// Arguments are checked in the order ID, Name, CalID, Def, Units, WM, EC, WVR, AZ, Rd.
		/// Each failure is reported under that short name and ends the method before the profile is
		/// touched.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Action has many parameters but is not complex")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		private void CreateOrEditEntry(SicsCommand command, CommandSender responseSender)
		{
			ulong profileId;
			if (!command.TryGetUInt64Argument(0, out profileId))
			{
				SendResponseInvalidParameter(responseSender, "ID");
				return;
			}

			string name;
			if (!command.TryGetString(1, null, out name))
			{
				SendResponseInvalidParameter(responseSender, "Name");
				return;
			}

			ulong calibrationId;
			if (!command.TryGetUInt64Argument(2, out calibrationId))
			{
				SendResponseInvalidParameter(responseSender, "CalID");
				return;
			}

			bool isDefault;
			if (!command.TryGetBoolArgument(3, out isDefault))
			{
				SendResponseInvalidParameter(responseSender, "Def");
				return;
			}

			uint unitFlags;
			// A mask of 0 is rejected before conversion because it would leave the profile with no
			// allowed unit.
			if (!command.TryGetUInt32Argument(4, out unitFlags) || unitFlags == 0)
			{
				SendResponseInvalidParameter(responseSender, "Units");
				return;
			}

			WeightUnit[] units = ToleranceProfile.ConvertWeightUnitsFromFlags(unitFlags.CastToInt());
			// The converted units must also pass a check against the loadcell settings; a
			// non-empty string is the error text sent back.
			string error = ToleranceProfileValidator.English.ValidateAllowedUnits(_loadcellSettings, units);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "Units", error);
				return;
			}

			WeighingMode profileWeighingMode;
			if (!command.TryGetEnumArgument(5, out profileWeighingMode))
			{
				SendResponseInvalidParameter(responseSender, "WM");
				return;
			}

			// Each mode must first parse as its enum and then be allowed by the loadcell settings.
			// The same pattern repeats for EC, WVR, AZ and Rd.
			error = WeighingSettingsValidator.English.ValidateAllowedWeighingMode(_loadcellSettings, profileWeighingMode);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "WM", error);
				return;
			}

			EnvironmentMode profileEnvironmentMode;
			if (!command.TryGetEnumArgument(6, out profileEnvironmentMode))
			{
				SendResponseInvalidParameter(responseSender, "EC");
				return;
			}

			error = WeighingSettingsValidator.English.ValidateAllowedEnvironmentMode(_loadcellSettings, profileEnvironmentMode);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "EC", error);
				return;
			}

			ValueReleaseMode profileValueReleaseMode;
			if (!command.TryGetEnumArgument(7, out profileValueReleaseMode))
			{
				SendResponseInvalidParameter(responseSender, "WVR");
				return;
			}

			error = WeighingSettingsValidator.English.ValidateAllowedValueReleaseMode(_loadcellSettings, profileValueReleaseMode);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "WVR", error);
				return;
			}

			bool profileAutomaticZeroDriftCompensation;
			if (!command.TryGetBoolArgument(8, out profileAutomaticZeroDriftCompensation))
			{
				SendResponseInvalidParameter(responseSender, "AZ");
				return;
			}

			error = WeighingSettingsValidator.English.ValidateAutomaticZeroDriftCompensation(_loadcellSettings, profileAutomaticZeroDriftCompensation);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "AZ", error);
				return;
			}

			Readability profileReadability;
			if (!command.TryGetEnumArgument(9, out profileReadability))
			{
				SendResponseInvalidParameter(responseSender, "Rd");
				return;
			}

			error = WeighingSettingsValidator.English.ValidateAllowedReadability(_loadcellSettings, profileReadability);
			if (!string.IsNullOrEmpty(error))
			{
				SendResponseInvalidParameter(responseSender, "Rd", error);
				return;
			}

			// With legal-for-trade configured, only Standard readability is accepted. error is
			// null or empty here because the check above passed, so this response carries no extra
			// message.
			bool legalForTradeConfigured = _loadcellSettings.IsLegalForTradeConfigured;
			if (profileReadability != Readability.Standard && legalForTradeConfigured)
			{
				SendResponseInvalidParameter(responseSender, "Rd", error);
				return;
			}

			// ID 0 creates a new profile; any other ID must match an existing one, and the name
			// must not clash with another profile's name.
			IToleranceProfile entry = GetOrCreateUniqueToleranceProfile(profileId, name);
			// An existing default profile cannot lose its default flag through this command;
			// another profile has to be made default instead.
			if (!entry.IsNew && entry.IsDefault && !isDefault)
			{
				throw SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("Def", "Specify another profile as default to remove option."));
			}

			// For an existing profile, methods that are incompatible with the new unit set block
			// the edit. Their translated names are listed in quotes in the OperationFailed
			// message.
			if (!entry.IsNew)
			{
				ToleranceProfileValidator.English.IfInvalidThrow(
					x =>
					{
						string[] incompatibleMethodNames = MethodsValidation.GetNamesOfIncompatibleMethods(entry, units).Select(n => string.Format(CultureInfo.InvariantCulture, "'{0}'", LocalizationHelper.Translate(n))).ToArray();

						if (incompatibleMethodNames.Any())
							return string.Format(CultureInfo.InvariantCulture, "At least one removed unit is currently used by active or historicized method(s) ({0}).", string.Join(", ", incompatibleMethodNames));

						return null;
					},
					validateMessage => SicsCommandErrorException.Create(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(validateMessage)));
			}

			// When validation fails, Reset is called on the entry before the exception is created,
			// so the error path does not leave the entry as it was handed over.
			ToleranceProfileValidator.English.IfInvalidThrow(
				x => ToleranceProfileValidator.ValidateForModification(entry),
				validateMessage =>
				{
					entry.Reset();
					return SicsCommandErrorException.Create(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(validateMessage));
				});

			// Calibration ID 0 means no calibration, and the five weighing arguments are stored on
			// the profile. Otherwise the referenced calibration is attached, and those arguments
			// are validated but not written to the entry.
			if (calibrationId == 0)
			{
				entry.Calibration = null;
				entry.ProfileWeighingMode = profileWeighingMode;
				entry.ProfileEnvironmentMode = profileEnvironmentMode;
				entry.ProfileValueReleaseMode = profileValueReleaseMode;
				entry.ProfileAutomaticZeroDriftCompensation = profileAutomaticZeroDriftCompensation;
				entry.ProfileReadability = profileReadability;
			}
			else
			{
				entry.Calibration = GetCalibration(calibrationId);
			}

			// Runs after Calibration is set because the min-weigh check depends on it. A failure
			// is reported against CalID.
			ToleranceProfileValidator.English.IfInvalidThrow(
				x => x.ValidateMandatoryMinWeighCalibration(entry, false),
				validateMessage =>
				{
					entry.Reset();
					return SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("CalID", validateMessage));
				});

			entry.Name = name;
			// The indicator text is the first three characters of the name at most: "Gold" gives
			// "Gol", "Ag" stays "Ag".
			entry.IndicatorText = name.Substring(0, name.Length < 3 ? name.Length : 3);
			entry.IsDefault = isDefault;
			entry.SetLoadcellAllowedUnits(units);

			// Runs after name, default flag and units are applied so that the check sees the
			// edited profile.
			ToleranceProfileValidator.English.IfInvalidThrow(
				x => ToleranceProfileValidator.ValidateForReferencedByLftMethod(entry),
				validateMessage =>
				{
					entry.Reset();
					return SicsCommandErrorException.Create(ErrorCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed(validateMessage));
				});

			// A new profile is always saved. An existing one is saved only if HasChanged, inside a
			// lock transaction scope. Complete is called only after AddOrUpdateToleranceProfile
			// returns.
			if (entry.IsNew)
			{
				entry.IsExternalModified = true;
				_toleranceProfileService.AddOrUpdateToleranceProfile(entry);
			}
			else if (entry.HasChanged)
			{
				entry.IsExternalModified = true;
				using (ITransactionScope scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
				{
					_toleranceProfileService.AddOrUpdateToleranceProfile(entry);
					scope.Complete();
				}
			}

			// "A" is also sent when an existing profile had no changes and nothing was saved.
			responseSender(Descriptor.CommandName, "A");
		}

		/// <summary>
		/// Searches the profiles for the first ID equal to the requested one when compared as
		/// ulong, and throws InvalidId if there is none.
		/// </summary>
		private IToleranceProfile GetToleranceProfile(ulong profileId)
		{
			var toleranceProfile = _toleranceProfileService.ToleranceProfiles.FirstOrDefault(x => x.ProfileId.CastToULong() == profileId);
			if (toleranceProfile == null)
			{
				throw SicsCommandErrorException.Create(ErrorCode.InvalidId, "Entry does not exist.");
			}

			return toleranceProfile;
		}

		private IToleranceProfile GetOrCreateUniqueToleranceProfile(ulong profileId, string name)
		{
			IToleranceProfile entry;
			if (profileId == 0)
			{
				entry = _toleranceProfileService.CreateToleranceProfile();
			}
			else
			{
				entry = GetToleranceProfile(profileId);
			}

			// Uniqueness is checked only against the other profiles, because entry itself is
			// excluded with Equals. An edit that keeps the profile's current name therefore
			// passes.
			ToleranceProfileValidator.English.IfInvalidThrow(
				x => x.ValidateToleranceProfileName(name, _toleranceProfileService.ToleranceProfiles.Where(p => !p.Equals(entry)).Select(p => p.Name)),
				errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("Name", errorMessage)));

			return entry;
		}

		private ICalibrationInformation GetCalibration(ulong calibrationId)
		{
			// A calibration whose type is None counts as missing, just like an unknown ID, and
			// gives InvalidCalibrationReference.
			var calibration = _toleranceProfileService.Calibrations.FirstOrDefault(x => x.CalibrationId.CastToULong() == calibrationId && x.CalibrationType != CalibrationType.None);
			if (calibration == null)
			{
				throw SicsCommandErrorException.Create(ErrorCode.InvalidCalibrationReference, "Referenced calibration entry does not exist.");
			}

			return calibration;
		}

		/// <summary>
		/// Sends InvalidParameterValue for the named parameter without an additional message.
		/// </summary>
		private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName)
		{
			SendResponseInvalidParameter(responseSender, parameterName, null);
		}

		/// <summary>
		/// additionalMessageFormat and args are handed to MessageInvalidParameterValue together
		/// with the parameter name.
		/// </summary>
		private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName, string additionalMessageFormat, params object[] args)
		{
			responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue(parameterName, additionalMessageFormat, args)));
		}
	}
}
