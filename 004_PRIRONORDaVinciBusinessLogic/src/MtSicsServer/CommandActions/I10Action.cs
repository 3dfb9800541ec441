/*
 * Reads or sets the balance identifier through the I10 command. With no argument it replies with
 * the Ok code and the current SystemSettings.Balance.BalanceId in double quotes. With one argument
 * it checks the ConfigureSystem permission and a text length limit of 20, then changes the setting
 * and writes an audit entry inside a lock transaction scope. Two or more arguments are refused
 * with ParameterNotAccepted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class I10Action : ISicsCommandAction
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(I10Action));

        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IPermissionService _permissionService;
        private readonly IAuditTrailService _auditTrailService;

        #region ISicsCommandAction Members

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor I10Descriptor = new SicsCommandDescriptor("I10", 2);

        public SicsCommandDescriptor Descriptor
        {
            get { return I10Descriptor; }
        }

        public I10Action(
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IPermissionService permissionService,
            IAuditTrailService auditTrailService)
        {
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _auditTrailService = ParameterHelper.ThrowIfNull(auditTrailService, "auditTrailService");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var parameters = command.ParseArgumentList();
            switch (parameters.Count)
            {
                case 0:
                    SendCurrentBalanceId(responseSender);
                    break;
                case 1:
                    SetBalanceIdAndRespond(parameters[0], responseSender);
                    break;
                default:
                    responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.ParameterNotAccepted);
                    break;
            }
        }

        #endregion

        private void SendCurrentBalanceId(CommandSender responseSender)
        {
            // For a stored id of ABC, the reply text is the Ok code, a space, and ABC wrapped in
            // double quotes.
            var response = string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\"",
                                         SicsErrorCodes.Ok,
                                         SystemSettings.Balance.BalanceId);
            responseSender.Invoke(Descriptor.CommandName, response);
        }

        private void SetBalanceIdAndRespond(string newBalanceId, CommandSender responseSender)
        {
            // Permission is checked before validation, so a caller without permission gets "I"
            // even for text that would also fail the length check.
            if (!_permissionService.IsPermitted(Operation.ConfigureSystem))
            {
                Log.Warn("User is not permitted to set balance id.");
                responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }
            // ValidateTextLength reports a problem by returning a non-null value. Any such result
            // refuses the request before the settings are touched.
            if (ValidationHelper.ValidateTextLength(newBalanceId, 20) != null)
            {
                responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.ParameterNotAccepted);
                return;
            }
            try
            {
                using (var lockTransactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                {
                    // An unchanged id writes neither the setting nor an audit entry, yet the scope
                    // is still completed and the reply is still Ok.
                    if (newBalanceId != SystemSettings.Balance.BalanceId)
                    {
                        // The parameter is built before the assignment below, so it captures the
                        // old id alongside the new one.
                        var balanceIdParameter = AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "BalanceId",
                            SystemSettings.Balance.BalanceId,
                            newBalanceId);
                        var auditTrailEntry = new AuditTrailEntry(
                            "{SystemSettingsAuditTrailActionBalanceId}",
                            ActionType.Change,
                            new[] { balanceIdParameter });

                        SystemSettings.Balance.BalanceId = newBalanceId;
                        _auditTrailService.AddEntry(auditTrailEntry);
                    }
                    // Complete marks the scope as successful. Without this call the scope would be
                    // disposed uncompleted.
                    lockTransactionScope.Complete();
                }
                responseSender.Invoke(Descriptor.CommandName, SicsErrorCodes.Ok);
            }
            catch (TransactionAbortedException e)
            {
                // Only a TransactionAbortedException is handled here: it is logged, answered with
                // "I", and the Ok reply is not sent. Other exceptions leave this method.
                Log.Error("Error during SetBalanceIdAndRespond", e);
                responseSender.Invoke(Descriptor.CommandName, "I");
            }
        }
    }
}
