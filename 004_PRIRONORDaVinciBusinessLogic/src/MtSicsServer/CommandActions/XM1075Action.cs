/*
 * Handles the XM1075 SICS command, which reads and writes the minimum-weigh settings held in
 * tolerance profiles. Execute picks the path from the argument count: none lists every calibrated
 * profile, one lists a single profile, and eleven edit one index of a profile. The list paths send
 * one "B" line per complete minimum-weigh index and end with "A". The edit path parses and
 * validates each argument in order, finds the profile, applies the values and saves through the
 * tolerance profile service inside a lock transaction. Validation failures are raised as
 * SicsCommandErrorException and turned into command-specific error responses in Execute.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XM1075Action : SicsCommandActionBase
    {
        /// <summary>
        /// Positions of the numeric edit arguments. Each unit argument sits one after its weight,
        /// so TW is followed by TU at 8 and SNW by SNWU at 10. Together with ID, Index, MWType and
        /// MWCertID at 0 to 3, this gives the eleven arguments Execute requires.
        /// </summary>
        private const int WeighingToleranceArgumentIndex = 4;
        private const int SafetyFactorArgumentIndex = 5;
        private const int ExpansionFactorArgumentIndex = 6;
        private const int TareWeightArgumentIndex = 7;
        private const int SmallestNetWeightArgumentIndex = 9;

        /// <summary>
        /// Shared descriptor for the command; the instance Descriptor property returns it.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1075");

        /// <summary>
        /// Used only to check that the tare and smallest net weight units are allowed for the
        /// loadcell.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Supplies the profile list for every lookup and persists edited profiles.
        /// </summary>
        private readonly IToleranceProfileService _toleranceProfileService;

        /// <summary>
        /// Both dependencies are required; a null argument throws here rather than failing later
        /// inside Execute.
        /// </summary>
        public XM1075Action(ILoadcellSettings loadcellSettings, IToleranceProfileService toleranceProfileService)
        {
            ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
            _loadcellSettings = loadcellSettings;
            _toleranceProfileService = toleranceProfileService;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Message returned in command specific error OperationFailed")]
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Only the count matters here; each path parses the arguments again when it reads
            // them.
            var argc = command.ParseArgumentList().Count;
            // Zero or one argument is a query and eleven is an edit; any other count is rejected
            // before the try block, so no error is caught or mapped for it.
            if (argc > 1 && argc != 11)
            {
                responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidNumberOfParameters, "Invalid number of parameters specified."));
                return;
            }

            try
            {
                // With no arguments the reply covers only profiles that have a calibration, and
                // ends with "A".
                if (argc == 0)
                {
                    ListEntries(responseSender);
                    return;
                }
                // A single-ID query does not filter on calibration, unlike the full listing. An
                // unknown ID throws InvalidId, which the first catch turns into an error response.
                if (argc == 1)
                {
                    ulong id;
                    if (!command.TryGetUInt64Argument(0, out id))
                    {
                        SendResponseInvalidParameter(responseSender, "ID");
                        return;
                    }

                    // ListEntry may send no lines at all if index 1 is incomplete, in which case
                    // the client receives only the closing "A".
                    var entry = GetToleranceProfile(id);
                    ListEntry(responseSender, entry);
                    responseSender(Descriptor.CommandName, "A");
                    return;
                }

                // The audit-trail user scope wraps only the edit; the read paths run outside it.
                using (new ServiceAuditTrailUserScope())
                {
                    EditEntry(command, responseSender);
                }
            }
            catch (SicsCommandErrorException ex)
            {
                // Validation failures carry their own error code and message, which are passed
                // through unchanged.
                responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ex.ErrorCode, ex.Message));
            }
            catch (Exception ex)
            {
                // Any other exception becomes OperationFailed, with the exception message placed
                // in the response text.
                responseSender(Descriptor.CommandName,
                               SicsResponseArgument.CreateCommandSpecificError(ErrorCode.OperationFailed,
                                                                               SicsCommandErrorException.MessageOperationFailed(ex.Message)));
            }
        }

        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Sends one group of "B" lines per calibrated profile, in the order the service returns
        /// them, followed by a single "A".
        /// </summary>
        private void ListEntries(CommandSender responseSender)
        {
            ToleranceProfiles.Where(x => x.Calibration != null).DoForEach(x => ListEntry(responseSender, x));
            responseSender(Descriptor.CommandName, "A");
        }

        /// <summary>
        /// Indexes are reported in order and stop at the first incomplete one. If index 1 is
        /// complete and index 2 is not, only index 1 is sent, even when index 3 is complete.
        /// Completeness is checked with the tare from MinWeigh and the smallest net weight read
        /// from the profile itself.
        /// </summary>
        private void ListEntry(CommandSender responseSender, IToleranceProfile toleranceProfile)
        {
            if (MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight1, toleranceProfile.SmallestNetWeight1))
            {
                ListMinWeighSetting(responseSender, toleranceProfile, 1);
                if (MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight2, toleranceProfile.SmallestNetWeight2))
                {
                    ListMinWeighSetting(responseSender, toleranceProfile, 2);
                    if (MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight3, toleranceProfile.SmallestNetWeight3))
                    {
                        ListMinWeighSetting(responseSender, toleranceProfile, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one "B" line for index 1, 2 or 3. The fields are profile ID, index, type as an
        /// integer, quoted certificate ID, WT, SF, EF, tare value, tare unit integer, smallest net
        /// weight value and its unit integer. Any absent value is written as "?".
        /// </summary>
        private void ListMinWeighSetting(CommandSender responseSender, IToleranceProfile toleranceProfile, int index)
        {
            Weight tareWeight = null;
            WeightUnit? tareWeightUnit = null;

            Weight smallestNetWeight = null;
            WeightUnit? smallestNetWeightUnit = null;

            // MinWeighType, CertificateId, WeighingTolerance, SafetyFactor and ExpansionFactor are
            // shared by all three indexes. Every "B" line for a profile therefore repeats them,
            // and only the weight pair changes.
            var settings = toleranceProfile.MinWeigh;
            // For an index outside 1 to 3 all four weight fields stay null and would be sent as
            // "?". ListEntry passes only 1, 2 or 3.
            if (index == 1)
            {
                tareWeight = settings.TareWeight1;
                tareWeightUnit = settings.TareWeight1.Unit;

                smallestNetWeight = settings.SmallestNetWeight1;
                smallestNetWeightUnit = settings.SmallestNetWeight1.Unit;
            }
            else if (index == 2)
            {
                tareWeight = settings.TareWeight2;
                tareWeightUnit = settings.TareWeight2.Unit;

                smallestNetWeight = settings.SmallestNetWeight2;
                smallestNetWeightUnit = settings.SmallestNetWeight2.Unit;
            }
            else if (index == 3)
            {
                tareWeight = settings.TareWeight3;
                tareWeightUnit = settings.TareWeight3.Unit;

                smallestNetWeight = settings.SmallestNetWeight3;
                smallestNetWeightUnit = settings.SmallestNetWeight3.Unit;
            }

            // The ID is written as an unsigned integer using the invariant culture, matching the
            // conversion GetToleranceProfile uses when it compares IDs.
            string response = new SicsCommandBuilder().AddArgument("B")
                                                      .AddArgument(toleranceProfile.ProfileId.CastToULong().ToString(CultureInfo.InvariantCulture))
                                                      .AddArgument(index.ToString(CultureInfo.InvariantCulture))
                                                      .AddArgument(((int)settings.MinWeighType).ToString(CultureInfo.InvariantCulture))
                                                      .AddQuotedArgument(settings.CertificateId)
                                                      .AddArgument(settings.WeighingTolerance != null ? settings.WeighingTolerance.GetFormattedValue() : "?")
                                                      .AddArgument(settings.SafetyFactor != null ? settings.SafetyFactor.GetFormattedValue() : "?")
                                                      .AddArgument(settings.ExpansionFactor != null ? StringHelper.Format("{0:0}", settings.ExpansionFactor) : "?")
                                                      .AddArgument(tareWeight != null ? tareWeight.GetFormattedValue() : "?")
                                                      .AddArgument(tareWeightUnit != null ? ((int)tareWeightUnit.Value).ToString(CultureInfo.InvariantCulture) : "?")
                                                      .AddArgument(smallestNetWeight != null ? smallestNetWeight.GetFormattedValue() : "?")
                                                      .AddArgument(smallestNetWeightUnit != null ? ((int)smallestNetWeightUnit.Value).ToString(CultureInfo.InvariantCulture) : "?")
                                                      .BuildArguments();

            // Each index is sent as its own response line; the closing "A" is left to the caller.
            responseSender(Descriptor.CommandName, response);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Action has many parameters but is not complex")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void EditEntry(SicsCommand command, CommandSender responseSender)
        {
            ulong id;

            int index;
            MinWeighType type;
            string certificateId;
            ValueWithPrecision weighingTolerance;
            ValueWithPrecision safetyFactor;
            decimal expansionFactorDecimal;
            ValueWithPrecision expansionFactor;
            
            // This variable also holds the WT and SF values as a temporary before it receives the
            // tare value from argument 7.
            decimal tareWeightValue;
            WeightUnit tareWeightUnit;
            Weight tareWeight;

            decimal smallestNetWeightValue;
            WeightUnit smallestNetWeightUnit;
            Weight smallestNetWeight;

            if (!command.TryGetUInt64Argument(0, out id))
            {
                SendResponseInvalidParameter(responseSender, "ID");
                return;
            }

            // Only indexes 1, 2 and 3 exist in the settings, so 0 or 4 is rejected here before any
            // profile lookup.
            if (!command.TryGetIntArgument(1, out index) || index < 1 || index > 3)
            {
                SendResponseInvalidParameter(responseSender, "Index");
                return;
            }

            if (!command.TryGetEnumArgument(2, out type))
            {
                SendResponseInvalidParameter(responseSender, "MWType");
                return;
            }

            if (!command.TryGetString(3, null, out certificateId))
            {
                SendResponseInvalidParameter(responseSender, "MWCertID");
                return;
            }

            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateCertificateId(certificateId), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("MWCertID", errorMessage)));

            if (!command.TryGetDecimalArgument(WeighingToleranceArgumentIndex, out tareWeightValue))
            {
                SendResponseInvalidParameter(responseSender, "WT");
                return;
            }
            // The precision comes from the raw argument text rather than from the parsed decimal,
            // so the number of digits the client sent is kept.
            weighingTolerance = ValueWithPrecision.Create(tareWeightValue, NumberHelper.GetPrecision(command.ParseArgumentList()[WeighingToleranceArgumentIndex]));

            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateWeighingTolerance(weighingTolerance), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("WT", errorMessage)));

            if (!command.TryGetDecimalArgument(SafetyFactorArgumentIndex, out tareWeightValue))
            {
                SendResponseInvalidParameter(responseSender, "SF");
                return;
            }
            safetyFactor = ValueWithPrecision.Create(tareWeightValue, NumberHelper.GetPrecision(command.ParseArgumentList()[SafetyFactorArgumentIndex]));

            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateSafetyFactor(safetyFactor), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("SF", errorMessage)));

            if (!command.TryGetDecimalArgument(ExpansionFactorArgumentIndex, out expansionFactorDecimal))
            {
                SendResponseInvalidParameter(responseSender, "EF");
                return;
            }
            // The ValueWithPrecision form is used only for validation. The settings later store
            // the plain decimal, and listings format it with "{0:0}".
            expansionFactor = ValueWithPrecision.Create(expansionFactorDecimal, NumberHelper.GetPrecision(command.ParseArgumentList()[ExpansionFactorArgumentIndex]));

            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateExpansionFactor(expansionFactor), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("EF", errorMessage)));

            if (!command.TryGetDecimalArgument(TareWeightArgumentIndex, out tareWeightValue))
            {
                SendResponseInvalidParameter(responseSender, "TW");
                return;
            }

            if (!command.TryGetEnumArgument(TareWeightArgumentIndex + 1, out tareWeightUnit))
            {
                SendResponseInvalidParameter(responseSender, "TU");
                return;
            }

            // The unit must parse before the tare weight is built, because the Weight needs the
            // value, its text precision and the unit together.
            tareWeight = Weight.Create(tareWeightValue, NumberHelper.GetPrecision(command.ParseArgumentList()[TareWeightArgumentIndex]), tareWeightUnit);

           MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateTareWeight(tareWeight), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("TW", errorMessage)));

            // The unit check against the loadcell runs after the weight's own validation, so an
            // invalid value is reported as TW before a disallowed unit is reported as TU.
            ToleranceProfileValidator.English.IfInvalidThrow(x => x.ValidateWeightUnit(tareWeightUnit, _loadcellSettings), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("TU", errorMessage)));

            if (!command.TryGetDecimalArgument(SmallestNetWeightArgumentIndex, out smallestNetWeightValue))
            {
                SendResponseInvalidParameter(responseSender, "SNW");
                return;
            }

            if (!command.TryGetEnumArgument(SmallestNetWeightArgumentIndex + 1, out smallestNetWeightUnit))
            {
                SendResponseInvalidParameter(responseSender, "SNWU");
                return;
            }

            var arguments = command.ParseArgumentList();
            // The argument list is parsed again here to read the raw text of argument 9 for its
            // precision.
            smallestNetWeight = Weight.Create(smallestNetWeightValue, NumberHelper.GetPrecision(arguments[SmallestNetWeightArgumentIndex]), smallestNetWeightUnit);

            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateSmallestNetWeight(smallestNetWeight), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("SNW", errorMessage)));

            ToleranceProfileValidator.English.IfInvalidThrow(x => x.ValidateWeightUnit(smallestNetWeightUnit, _loadcellSettings), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("SNWU", errorMessage)));

            // The profile is looked up only after all eleven arguments have passed their checks,
            // so an unknown ID is reported after any argument error.
            var entry = GetToleranceProfile(id);
            // Errors about the profile's calibration state are reported against the ID argument.
            ToleranceProfileValidator.English.IfInvalidThrow(x => x.ValidateMandatoryMinWeighCalibration(entry, true), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("ID", errorMessage)));
            
            var settings = entry.MinWeigh;

            // This check reads the stored settings before any assignment below, so it judges the
            // requested index against the values already present.
            MinWeighConfigurationValidator.English.IfInvalidThrow(x => x.ValidateContinuousSettings(entry.MinWeigh, index), errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue("Index", errorMessage)));

            // These shared fields are overwritten for the whole profile, whichever index is being
            // edited.
            settings.MinWeighType = type;
            settings.CertificateId = certificateId;
            settings.WeighingTolerance = weighingTolerance;
            settings.SafetyFactor = safetyFactor;
            settings.ExpansionFactor = expansionFactorDecimal;
            // The index is already limited to 1 to 3, so the final else branch handles index 3
            // only.
            if (index == 1)
            {
                settings.TareWeight1 = tareWeight;
                settings.SmallestNetWeight1 = smallestNetWeight;
            }
            else if (index == 2)
            {
                settings.TareWeight2 = tareWeight;
                settings.SmallestNetWeight2 = smallestNetWeight;
            }
            else
            {
                settings.TareWeight3 = tareWeight;
                settings.SmallestNetWeight3 = smallestNetWeight;
            }

            // HasChanged is read from the concrete ToleranceProfile type, so the cast throws if
            // the service returns another implementation. When nothing changed, nothing is saved
            // and IsExternalModified stays as it was.
            if (((ToleranceProfile)entry).HasChanged)
            {
                entry.IsExternalModified = true;
                // The save runs inside a lock transaction scope. If AddOrUpdateToleranceProfile
                // throws, Complete is not called, and the exception reaches Execute as
                // OperationFailed.
                using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    _toleranceProfileService.AddOrUpdateToleranceProfile(entry);
                    scope.Complete();
                }
            }
            // "A" is sent whether or not anything changed and was saved.
            responseSender(Descriptor.CommandName, "A");
        }

        /// <summary>
        /// Shared by the query and edit paths. Matching compares each ProfileId converted to an
        /// unsigned integer, and the first match wins if two profiles convert to the same number.
        /// </summary>
        private IToleranceProfile GetToleranceProfile(ulong profileId)
        {
            var entry = ToleranceProfiles.FirstOrDefault(x => x.ProfileId.CastToULong() == profileId);
            if (entry == null)
            {
                // The message is fixed; the requested ID is not included.
                throw SicsCommandErrorException.Create(ErrorCode.InvalidId, "Entry does not exist.");
            }

            return entry;
        }

        /// <summary>
        /// Reads from the service on every access with no caching, so each call sees the current
        /// profile list.
        /// </summary>
        private IEnumerable<IToleranceProfile> ToleranceProfiles
        {
            get { return _toleranceProfileService.ToleranceProfiles; }
        }

        /// <summary>
        /// Sends the standard invalid-parameter text for the named argument, with no extra detail.
        /// </summary>
        private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName)
        {
            SendResponseInvalidParameter(responseSender, parameterName, null);
        }

        /// <summary>
        /// Sends the response directly rather than throwing. Callers that use it must return
        /// afterwards so no further arguments are processed.
        /// </summary>
        private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName, string additionalMessageFormat, params object[] args)
        {
            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue(parameterName, additionalMessageFormat, args)));
        }
    }
}
