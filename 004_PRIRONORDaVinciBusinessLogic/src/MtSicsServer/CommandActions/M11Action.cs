/*
 * Serves a SICS command that reads or sets the balance sound volume stored in
 * SystemSettings.Balance.SoundVolume. With no argument it replies OK plus the stored volume. With
 * one integer from 0 to 100 it records any change in the audit trail, stores it and pushes it to
 * the terminal speaker inside one lock transaction scope, then plays an info sound and replies OK.
 * Any other argument count or value gets a parameter error and changes nothing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action to retrieve and set the 'Volume' parameter of the SystemSettings.Balance class.
    /// </summary>
    public class M11Action : ISicsCommandAction
    {
        #region Static Members

        /// <summary>
        /// M11
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("M11", SicsCommandType.SetWithParameterAndTrigger);

        #endregion Static Members

        #region ISicsCommandAction

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();

            // More than one argument is rejected before any parsing, so "M11 50 60" changes
            // nothing.
            if (arguments.Count > 1)
            {
                responseSender(CommandDescriptor.CommandName, SicsRespondCode.Parametererror);
                return;
            }

            if (arguments.Count == 0)
            {
                // Query form: the reply is the OK code, a space and the stored volume in invariant
                // culture, so a volume of 40 is sent as the OK code followed by " 40".
                responseSender(CommandDescriptor.CommandName, SicsRespondCode.Ok + " " + SystemSettings.Balance.SoundVolume.ToString(CultureInfo.InvariantCulture));
                return;
            }

            var argument = NumberHelper.ParseInt(arguments[0]);

            // A null result means the text did not parse as an integer; the range is inclusive, so
            // "100" is accepted while "101" or "-1" is rejected.
            if (argument == null || argument < 0 || argument > 100)
            {
                responseSender(CommandDescriptor.CommandName, SicsRespondCode.Parametererror);
                return;
            }

            var terminalSpeaker = ServiceLocator.Default.GetInstance<ITerminalSpeaker>();

            var currentVolumeLevel = SystemSettings.Balance.SoundVolume;
            // The audit entry, store and speaker update run only when the value differs; setting
            // 30 while 30 is stored skips them but still beeps and replies OK below.
            if (currentVolumeLevel != argument.Value)
            {
                // The entry is written under a service user scope, and all three writes share one
                // lock transaction scope that is marked complete only after each of them has run.
                using (new ServiceAuditTrailUserScope())
                using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                {
                    var auditTrailEntry = new AuditTrailEntry(
                        "{SystemSettingsAuditTrailActionSound}",
                        ActionType.Update,
                        new[]
                        {
                            AuditTrailParameterHelper.GenerateAuditTrailParameter("SoundVolume", currentVolumeLevel, argument.Value)
                        });

                    ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(auditTrailEntry);

                    // Store the new sound volume.
                    SystemSettings.Balance.SoundVolume = argument.Value;

                    // Update the volume of the sound player.
                    terminalSpeaker.Volume = SystemSettings.Balance.SoundVolume;
                    scope.Complete();
                }
            }

            // This plays even when nothing changed, and after a change it comes after the speaker
            // volume was set, so it sounds at the new level.
            terminalSpeaker.PlayInfoSound();
            responseSender(CommandDescriptor.CommandName, SicsRespondCode.Ok);
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        #endregion ISicsCommandAction
    }
}
