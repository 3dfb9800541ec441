/*
 * Handles the XM1073 command, which lists, reads, creates or edits the calibration records held by
 * the tolerance profile service. Execute picks a path by argument count. With no arguments it
 * lists every non-legacy record as "B" lines followed by a closing "A". One argument reads a
 * single record by id, and fourteen arguments are checked one by one before anything is written.
 * Every error, whether sent directly or thrown as an exception, reaches the client as a
 * command-specific error response. Editing an existing record also gives a new ModificationId to
 * each tolerance profile that refers to it, inside one lock transaction scope.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// This command is used to manage the calibration information objects of the balance.
    /// </summary>
    /// <remarks>
    /// A new calibration may only be created through specifying a calibration id of <c>0</c>.
    /// </remarks>
    public class XM1073Action : SicsCommandActionBase
    {
		// Fields...................................................................................

		/// <summary>
        /// Represents the command descriptor for this command.
        /// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor
            = SicsCommandDescriptor.FromPellaLixPCommand("XM1073");

        /// <summary>
        /// Used only when an existing record is edited, so that the tolerance profile updates and
        /// the calibration write are committed together.
        /// </summary>
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        /// <summary>
        /// The weighing mode, environment mode, value release mode, zero drift compensation and
        /// readability sent in a create or edit request are checked against these settings.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// Holds the calibration records and tolerance profiles; every read and write of those
        /// objects in this class goes through it.
        /// </summary>
        private readonly IToleranceProfileService _toleranceProfileService;

        // Constructors.............................................................................

        /// <summary>
        /// Initializes a new instance of the <see cref="XM1073Action"/> class.
        /// </summary>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="toleranceProfileService">The tolerance profile service.</param>
        public XM1073Action(ILockTransactionScopeFactory lockTransactionScopeFactory, ILoadcellSettings loadcellSettings,
            IToleranceProfileService toleranceProfileService)
        {
            // All three dependencies are required, so a null one fails here at construction and
            // not later inside Execute.
            ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, nameof(lockTransactionScopeFactory));
            ParameterHelper.ThrowIfNull(loadcellSettings, nameof(loadcellSettings));
            ParameterHelper.ThrowIfNull(toleranceProfileService, nameof(toleranceProfileService));

            _lockTransactionScopeFactory = lockTransactionScopeFactory;
            _loadcellSettings = loadcellSettings;
            _toleranceProfileService = toleranceProfileService;
        }

        // Methods and Properties...................................................................

        /// <summary>
        /// Execute the command, which returns the command specific data (without the command itself).
        /// </summary>
        /// <param name="command">Command to execute</param>
        /// <param name="responseSender">
        /// Used by a command action to send responses. Sending the final response by this delegate has NO effect. Any
        /// response may have its data truncated if it is too large.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Message returned in command specific error OperationFailed")]
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Only 0, 1 or 14 arguments are accepted. For example, 5 arguments is rejected because
            // 5 > 1 and 5 != 14, while 0 and 1 pass the test through its first condition.
            int parameterCount = command.ParseArgumentList().Count;
            if (parameterCount > 1 && parameterCount != 14)
            {
                responseSender(
                    Descriptor.CommandName,
                    SicsResponseArgument.CreateCommandSpecificError(
                        ErrorCode.InvalidNumberOfParameters,
                        "Invalid number of parameters specified."));

                // The count check sits outside the try block, so this error is never replaced by
                // the generic OperationFailed response.
                return;
            }

            try
            {
                if (parameterCount == 0)
                {
                    ListEntries(responseSender);
                }
                else if (parameterCount == 1)
                {
                    ulong calibrationId;
                    // The id must parse as an unsigned 64-bit number. A negative or non-numeric id
                    // ends the command with an InvalidParameterValue error for "ID".
                    if (!command.TryGetUInt64Argument(0, out calibrationId))
                    {
                        SendResponseInvalidParameter(responseSender, "ID");
                        return;
                    }

                    // An unknown id throws InvalidId inside GetCalibration, and the catch below
                    // reports it. A found record is sent as one line marked "A", because it is the
                    // only response.
                    var calibration = GetCalibration(calibrationId);
                    ListEntry(responseSender, calibration, true);
                }
                else
                {
                    // Create or edit.
                    using (new ServiceAuditTrailUserScope())
                    {
                        // The whole create or edit runs inside a ServiceAuditTrailUserScope, which
                        // is disposed when CreateOrEditEntry returns or throws.
                        CreateOrEditEntry(command, responseSender);
                    }
                }
            }
            catch (SicsCommandErrorException sceEx)
            {
                // Validation failures thrown by GetCalibration, GetOrCreateUniqueCalibration or
                // the validators keep their own error code and message here.
                responseSender(
                    Descriptor.CommandName,
                    SicsResponseArgument.CreateCommandSpecificError(sceEx.ErrorCode, sceEx.Message));
            }
            catch (Exception ex)
            {
                // Any other exception becomes an OperationFailed response that carries the
                // exception message, so no exception leaves Execute.
                responseSender(
                    Descriptor.CommandName,
                    SicsResponseArgument.CreateCommandSpecificError(
                        ErrorCode.OperationFailed,
                        SicsCommandErrorException.MessageOperationFailed(ex.Message)));
            }
        }

        /// <summary>
        /// Legacy calibrations are skipped here, just as GetCalibration skips them. Each remaining
        /// record is sent as a "B" line, and a bare "A" then closes the list, even when no records
        /// match.
        /// </summary>
        private void ListEntries(CommandSender responseSender)
        {
            _toleranceProfileService.Calibrations
                .Where(x => x.CalibrationType != CalibrationType.LegacyCalibration)
                .DoForEach(x => ListEntry(responseSender, x, false));

            responseSender(Descriptor.CommandName, "A");
        }

        private void ListEntry(CommandSender responseSender, ICalibrationInformation calibration,
            bool isLastResponse)
        {
            // Builds one response line: the "A" or "B" marker, then the id, the type as an
            // integer, the quoted certificate id and description, both dates as yyyy-MM-dd,
            // offset, slope, validity and the five weighing settings. Null values are sent as "?".
            // After the marker, the field order matches the argument positions that
            // CreateOrEditEntry reads.
            var sicsCommandArgument = new SicsCommandBuilder()
                .AddArgument(isLastResponse ? "A" : "B")
                .AddArgument(
                    calibration.CalibrationId.CastToULong().ToString(CultureInfo.InvariantCulture))
                .AddArgument(((int)calibration.CalibrationType).ToString(CultureInfo.InvariantCulture))
                .AddQuotedArgument(calibration.CertificateId)
                .AddQuotedArgument(calibration.Description)
                .AddArgument(calibration.CalibrationDate == null
                    ? "?"
                    : calibration.CalibrationDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                .AddArgument(calibration.NextCalibration == null
                    ? "?"
                    : calibration.NextCalibration.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                .AddArgument(calibration.Offset == null
                    ? "?"
                    : calibration.Offset.Value.ToString(CultureInfo.InvariantCulture))
                .AddArgument(calibration.Slope == null
                    ? "?"
                    : calibration.Slope.Value.ToString(CultureInfo.InvariantCulture))
                .AddArgument(calibration.Validity == null
                    ? "?"
                    : ((int) calibration.Validity.Value).ToString(CultureInfo.InvariantCulture))
                .AddArgument(((int)calibration.WeighingMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(((int)calibration.EnvironmentMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(((int)calibration.ValueReleaseMode).ToString(CultureInfo.InvariantCulture))
                .AddArgument(calibration.AutomaticZeroDriftCompensation ? "1" : "0")
                .AddArgument(((int)calibration.Readability).ToString(CultureInfo.InvariantCulture))
                .BuildArguments();

            responseSender(Descriptor.CommandName, sicsCommandArgument);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Action has many parameters but is not complex")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void CreateOrEditEntry(SicsCommand command, CommandSender responseSender)
        {
            ulong calibrationId;
            string certificateId;

            // Arguments are parsed in positional order. The first one that fails ends the method
            // with an error naming that field, and nothing is stored until all fourteen have
            // passed.
            if (!command.TryGetUInt64Argument(0, out calibrationId))
            {
                SendResponseInvalidParameter(responseSender, "ID");
                return;
            }

            CalibrationType calibrationType;
            // A legacy type cannot be set, because records of that type are hidden from listing
            // and lookup.
            if (!command.TryGetEnumArgument(1, out calibrationType) || calibrationType == CalibrationType.LegacyCalibration)
            {
                SendResponseInvalidParameter(responseSender, "Type");
                return;
            }

            // The certificate id is only read here. It is checked for uniqueness later, in
            // GetOrCreateUniqueCalibration, once the target record is known.
            if (!command.TryGetString(2, null, out certificateId))
            {
                SendResponseInvalidParameter(responseSender, "Cert");
                return;
            }

            string description;
            if (!command.TryGetString(3, null, out description))
            {
                SendResponseInvalidParameter(responseSender, "Desc");
                return;
            }

            // An invalid description throws rather than returning. Execute catches the exception
            // and reports it as InvalidParameterValue for "Desc".
            CalibrationInformationValidator.English.IfInvalidThrow(x => x.ValidateDescription(description),
                error => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue,
                    SicsCommandErrorException.MessageInvalidParameterValue("Desc", error)));

            DateTime calibrationDate;
            // The calibration date and the next calibration date are each parsed on their own. No
            // order between the two dates is checked here.
            if (!command.TryGetDateArgument(4, out calibrationDate))
            {
                SendResponseInvalidParameter(responseSender, "CalDate");
                return;
            }

            DateTime nextCalibration;
            if (!command.TryGetDateArgument(5, out nextCalibration))
            {
                SendResponseInvalidParameter(responseSender, "NextDate");
                return;
            }

            decimal offset;
            // Offset and slope are parsed as decimals and stored exactly as sent.
            if (!command.TryGetDecimalArgument(6, out offset))
            {
                SendResponseInvalidParameter(responseSender, "Offset");
                return;
            }

            decimal slope;
            if (!command.TryGetDecimalArgument(7, out slope))
            {
                SendResponseInvalidParameter(responseSender, "Slope");
                return;
            }

            CalibrationValidity validity;
            if (!command.TryGetEnumArgument(8, out validity))
            {
                SendResponseInvalidParameter(responseSender, "Val");
                return;
            }

            WeighingMode weighingMode;
            if (!command.TryGetEnumArgument(9, out weighingMode))
            {
                SendResponseInvalidParameter(responseSender, "WM");
                return;
            }

            // Each weighing setting is checked twice: first that the argument parses into its
            // enum, then that the loadcell settings allow that value. A non-empty validator
            // message is added to the error for that field.
            string errorMessage = WeighingSettingsValidator.English.ValidateAllowedWeighingMode(_loadcellSettings, weighingMode);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendResponseInvalidParameter(responseSender, "WM", errorMessage);
                return;
            }

            EnvironmentMode environmentMode;
            if (!command.TryGetEnumArgument(10, out environmentMode))
            {
                SendResponseInvalidParameter(responseSender, "EC");
                return;
            }

            errorMessage = WeighingSettingsValidator.English.ValidateAllowedEnvironmentMode(_loadcellSettings, environmentMode);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendResponseInvalidParameter(responseSender, "EC", errorMessage);
                return;
            }

            ValueReleaseMode valueReleaseMode;
            if (!command.TryGetEnumArgument(11, out valueReleaseMode))
            {
                SendResponseInvalidParameter(responseSender, "WVR");
                return;
            }

            errorMessage = WeighingSettingsValidator.English.ValidateAllowedValueReleaseMode(_loadcellSettings, valueReleaseMode);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendResponseInvalidParameter(responseSender, "WVR", errorMessage);
                return;
            }

            bool automaticZeroDriftCompensation;
            // Automatic zero drift compensation is parsed as a boolean. Listings send it back as
            // "1" or "0".
            if (!command.TryGetBoolArgument(12, out automaticZeroDriftCompensation))
            {
                SendResponseInvalidParameter(responseSender, "AZ");
                return;
            }

            errorMessage = WeighingSettingsValidator.English.ValidateAutomaticZeroDriftCompensation(_loadcellSettings, automaticZeroDriftCompensation);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendResponseInvalidParameter(responseSender, "AZ", errorMessage);
                return;
            }

            Readability readability;
            if (!command.TryGetEnumArgument(13, out readability))
            {
                SendResponseInvalidParameter(responseSender, "Rd");
                return;
            }

            errorMessage = WeighingSettingsValidator.English.ValidateAllowedReadability(_loadcellSettings, readability);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                SendResponseInvalidParameter(responseSender, "Rd", errorMessage);
                return;
            }

            // The target record is resolved only after every argument is valid. Id 0 creates a new
            // record; any other id must name an existing non-legacy record.
            var entry = GetOrCreateUniqueCalibration(calibrationId, certificateId);
            // The type change is checked against the record's current type, before the assignment
            // below overwrites it.
            CalibrationInformationValidator.English.IfInvalidThrow(x => x.ValidateCalibrationTypeChange(entry, calibrationType),
                error => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue,
                    SicsCommandErrorException.MessageInvalidParameterValue("Type", error)));

            // The fields are set on the record object first. They are stored only by the
            // AddOrUpdateCalibration calls below.
            entry.CalibrationType = calibrationType;
            entry.CertificateId = certificateId;
            entry.Description = description;
            entry.CalibrationDate = calibrationDate;
            entry.NextCalibration = nextCalibration;
            entry.Offset = offset;
            entry.Slope = slope;
            entry.Validity = validity;
            entry.WeighingMode = weighingMode;
            entry.EnvironmentMode = environmentMode;
            entry.ValueReleaseMode = valueReleaseMode;
            entry.AutomaticZeroDriftCompensation = automaticZeroDriftCompensation;
            entry.Readability = readability;

            // A new record is stored directly, without a transaction scope and without touching
            // any tolerance profile.
            if (entry.IsNew)
            {
                _toleranceProfileService.AddOrUpdateCalibration(entry);
            }
            else
            {
                // ToList takes a fixed copy of the matching profiles before they are written back
                // inside the loop.
                var toleranceProfilesToUpdate = _toleranceProfileService.ToleranceProfiles
                    .Where(tp => tp.CalibrationId == entry.CalibrationId).ToList();

                // The profile updates and the calibration write share one scope. Complete is
                // reached only if all of them succeed, so an exception leaves the scope
                // uncompleted.
                using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                {
                    foreach (var tolerance in toleranceProfilesToUpdate)
                    {
                        //Change the ModificationId of the ToleranceProfiles to force a new report
                        tolerance.ModificationId = Guid.NewGuid();
                        _toleranceProfileService.AddOrUpdateToleranceProfile(tolerance);
                    }

                    _toleranceProfileService.AddOrUpdateCalibration(entry);
                    transactionScope.Complete();
                }
            }

            // Success is confirmed with a bare "A". The id of a newly created record is not
            // returned.
            responseSender(Descriptor.CommandName, "A");
        }

        /// <summary>
        /// The descriptor of the command.
        /// </summary>
        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Legacy records are excluded, so a legacy id gets the same InvalidId "Entry does not
        /// exist." error as an id that does not exist. Stored ids are compared after conversion
        /// with CastToULong.
        /// </summary>
        private ICalibrationInformation GetCalibration(ulong calibrationId)
        {
            var calibration = _toleranceProfileService.Calibrations.FirstOrDefault(
                x => x.CalibrationType != CalibrationType.LegacyCalibration &&
                x.CalibrationId.CastToULong() == calibrationId);

            if (calibration == null)
                throw SicsCommandErrorException.Create(ErrorCode.InvalidId, "Entry does not exist.");

            return calibration;
        }

        private ICalibrationInformation GetOrCreateUniqueCalibration(ulong calibrationId, string certificateId)
        {
            ICalibrationInformation entry;
            // Id 0 is reserved for creating a record; it never looks up an existing one.
            if (calibrationId == 0)
            {
                entry = CalibrationInformation.CreateNewCalibrationInformation();
            }
            else
            {
                entry = GetCalibration(calibrationId);
            }

            // The certificate id is checked against the certificate ids of all other records,
            // including legacy ones. The record itself is left out through Equals, so keeping a
            // record's own certificate id during an edit is not reported as a duplicate.
            CalibrationInformationValidator.English.IfInvalidThrow(x => x.ValidateCertificateId(certificateId,
                _toleranceProfileService.Calibrations.Where(c => !c.Equals(entry)).Select(c => c.CertificateId)),
                errorMessage => SicsCommandErrorException.Create(ErrorCode.InvalidParameterValue,
                    SicsCommandErrorException.MessageInvalidParameterValue("Cert", errorMessage)));

            return entry;
        }

        private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName)
        {
            // Sends the plain invalid-parameter error, with no extra message.
            SendResponseInvalidParameter(responseSender, parameterName, null);
        }

        private void SendResponseInvalidParameter(CommandSender responseSender, string parameterName,
            string additionalMessageFormat, params object[] args)
        {
            // Every invalid-parameter response uses the InvalidParameterValue code, with a message
            // built from the field name and an optional detail.
            responseSender(
                Descriptor.CommandName,
                SicsResponseArgument.CreateCommandSpecificError(
                    ErrorCode.InvalidParameterValue,
                    SicsCommandErrorException.MessageInvalidParameterValue(parameterName, additionalMessageFormat, args)));
        }
    }
}
