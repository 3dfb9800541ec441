/*
 * Handles the M80 command, which reads or writes the balance standby settings. With no arguments
 * it replies "A", then the enabled flag as 0 or 1, then the stored timeout multiplied by 60. With
 * exactly two arguments it takes an activation flag and a timeout, divides the timeout by 60
 * before storing it, and replies "A". Any other argument count, a flag other than "0" or "1", or
 * an unparsable number gives "L". SetStandbySettings writes both settings inside a lock
 * transaction scope, together with one audit-trail entry that lists only the values that changed.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Action for the M80 command.
    /// </summary>
    public class M80Action : ISicsCommandAction
    {
        /// <summary>
        /// Defines the timeout multiplication factor to the standby timeout (60).
        /// </summary>
        private const int TimeoutFactor = 60;

        /// <summary>
        /// Gets the descriptor for the implemented command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M80", 2);

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">Receved command</param>
        /// <param name="responseSender">Response sender</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();
            // One argument and three or more arguments are both invalid; only zero arguments
            // (query) and two arguments (set) go on.
            if (arguments.Count == 1 || arguments.Count > 2)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            if (arguments.Count == 0)
            {
                var standbySettings = SystemSettings.Balance;
                // The checked multiplication throws OverflowException instead of reporting a
                // wrapped value if the stored timeout times 60 exceeds the int range; for example,
                // a stored 5 is reported as 300.
                responseSender(
                    CommandDescriptor.CommandName,
                    StringHelper.Format(
                        "A {0} {1}", standbySettings.StandbyEnabled ? "1" : "0", checked(standbySettings.StandbyTimeout * TimeoutFactor)));
                return;
            }

            // ParseInt yields null on failure, which is rejected below together with a bad
            // activation flag.
            var timeout = NumberHelper.ParseInt(arguments[1]);

            var isValidActivationState = arguments[0] == "0" || arguments[0] == "1";
            if (timeout == null || !isValidActivationState)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            // Integer division truncates: "1 150" stores 2 and enables standby, while "1 59"
            // stores 0 and forces standby off. A negative timeout such as -120 stores -2 and also
            // disables standby, because the quotient is not positive.
            var standbyEnabled = arguments[0] == "1" && timeout.Value / TimeoutFactor > 0;
            SetStandbySettings(standbyEnabled, timeout.Value / TimeoutFactor);

            responseSender(CommandDescriptor.CommandName, "A");
        }

        private static void SetStandbySettings(bool enabled, int timeout)
        {
            var balanceSettings = SystemSettings.Balance;
            // Returns without a transaction or audit entry when nothing would change, so repeating
            // an identical command leaves no audit record.
            if (balanceSettings.StandbyEnabled == enabled && balanceSettings.StandbyTimeout == timeout)
            {
                return;
            }

            // The audit entry and both setting writes happen in this one scope, and Complete is
            // reached only after all of them return.
            using (var transactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                var auditTrailParameters = new List<AuditTrailParameter>();

                // Only changed values are listed; for example, changing just the timeout from 5 to
                // 10 records a single StandbyTimeout parameter going from 5 to 10.
                if (enabled != balanceSettings.StandbyEnabled)
                {
                    auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "StandbyEnabled", balanceSettings.StandbyEnabled, enabled));
                }

                if (timeout != balanceSettings.StandbyTimeout)
                {
                    auditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter(
                            "StandbyTimeout", balanceSettings.StandbyTimeout, timeout));
                }

                var auditTrailEntry = new AuditTrailEntry(
                    "{SystemSettingsAuditTrailActionDisplayStandby}", ActionType.Modified, auditTrailParameters);
                ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditTrailEntry);

                // The old values were read into the audit parameters above, so these writes must
                // come after them.
                balanceSettings.StandbyTimeout = timeout;
                balanceSettings.StandbyEnabled = enabled;

                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Gets the descriptor for the implemented command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }
    }
}
