/*
 * Handles the XM1074 command, which deletes one calibration from the tolerance profile service,
 * chosen by a numeric id. Execute requires exactly one unsigned 64-bit argument and finds the
 * first calibration whose CalibrationId converts to that number. It deletes that calibration
 * inside a service audit trail user scope and then answers "A". Bad syntax and a missing entry
 * both answer "L", and an InvalidOperationException during lookup or deletion answers "I".
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using log4net;
    using Base.Helpers;
    using Spectra.BaseFramework;
    using Spectra.MtSics.Core;
    using Spectra.MtSics.Core.SicsConfiguration;
    using Spectra.MtSics.Server;
    using QualityManagement;

    public class XM1074Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1074");
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM1074Action));
        private readonly IToleranceProfileService _toleranceProfileService;
        
        public XM1074Action(IToleranceProfileService toleranceProfileService)
        {
            toleranceProfileService.ThrowIfNull(nameof(toleranceProfileService));
            _toleranceProfileService = toleranceProfileService;
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            if (arguments.Count != 1)
            {
                // illegal parameter syntax
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            UInt64 entityId;
            // A value that is not an unsigned 64-bit number, such as a negative number, is logged
            // and answered with "L".
            if (!command.TryGetUInt64Argument(0, out entityId))
            {
                Logger.Debug("Invalid number specified");

                // illegal parameter syntax
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            try
            {
                // CalibrationId is converted with CastToULong before comparing. If several
                // calibrations convert to the same number, only the first one is deleted.
                var toleranceProfileToDelete = _toleranceProfileService.Calibrations.FirstOrDefault(x => (x.CalibrationId.CastToULong() == entityId));
                if (toleranceProfileToDelete == null)
                {
                    Logger.DebugFormat(CultureInfo.InvariantCulture, "Deletion failed. Could not locate '{0}' with ID='{1}'", nameof(CalibrationInformation), entityId);

                    // illegal parameter syntax
                    responseSender(Descriptor.CommandName, "L");
                    return;
                }

                // "A" is sent inside the scope and only after DeleteCalibration returns, so a
                // failed deletion never reaches it.
                using (new ServiceAuditTrailUserScope())
                {
                    _toleranceProfileService.DeleteCalibration(toleranceProfileToDelete);

                    responseSender(Descriptor.CommandName, "A");
                }
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException is mapped to "I"; other exceptions leave Execute
                // without any reply.
                Logger.DebugFormat(CultureInfo.InvariantCulture, "Deletion of '{0}' with ID='{1}' failed. {2}", nameof(ToleranceProfile), entityId, e.Message);

                // Reject call
                responseSender(Descriptor.CommandName, "I");
            }
        }

        #region Implementation of ISicsCommandAction

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        #endregion
    }
}
