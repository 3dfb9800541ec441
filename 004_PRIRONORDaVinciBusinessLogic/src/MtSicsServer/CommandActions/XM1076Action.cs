/*
 * Handles the XM1076 SICS command, which takes a tolerance profile ID and a MinWeigh slot index
 * from 1 to 3 and clears that slot together with every higher slot. The arguments are validated
 * first. Then the profile is looked up in the tolerance profile service, the chosen slot must
 * already hold both a tare weight and a smallest net weight, and the profile must not be
 * GWP-locked. The reset runs inside a ServiceAuditTrailUserScope, and the profile is stored
 * through the service inside a lock transaction scope only when it reports changes. Each handled
 * path ends with one response: Invalid, InvalidContext or Accepted.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XM1076Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM1076Action));

        /// <summary>
        /// Public and static, so the descriptor can be read without an instance; the Descriptor
        /// property returns this same object.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1076");

        private readonly IToleranceProfileService _toleranceProfileService;

        public XM1076Action(IToleranceProfileService toleranceProfileService)
        {
            toleranceProfileService.ThrowIfNull("toleranceProfileService");
            _toleranceProfileService = toleranceProfileService;
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Exactly two arguments are required; zero, one or three arguments all yield Invalid
            // before any value is parsed.
            if (command.ParseArgumentList().Count != 2)
            {
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }

            ulong profileId;

            if (!command.TryGetUInt64Argument(0, out profileId))
            {
                Logger.Debug("Invalid ID specified");
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }

            int index;

            // The short-circuit keeps the range test from running on an unparsed value; "0" and
            // "4" are rejected here just like non-numbers.
            if (!command.TryGetIntArgument(1, out index) || index < 1 || index > 3)
            {
                Logger.Debug("Invalid Index specified");
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                return;
            }

            try
            {
                // Matches by converting each profile's ProfileId with CastToULong; if several
                // profiles match, the first one in the service's order is used.
                var toleranceProfile = _toleranceProfileService.ToleranceProfiles.FirstOrDefault(x => x.ProfileId.CastToULong() == profileId);

                if (toleranceProfile == null)
                {
                    Logger.DebugFormat("Tolerance profile entry with ID={0} not found", profileId);
                    responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                    return;
                }

                // && binds tighter than ||, so each line pairs one index with its own tare and
                // smallest net weight. Only the slot named by index is checked, while higher slots
                // are cleared later whether they are complete or not.
                if (index == 1 && !MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight1, toleranceProfile.MinWeigh.SmallestNetWeight1) || 
                    index == 2 && !MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight2, toleranceProfile.MinWeigh.SmallestNetWeight2) || 
                    index == 3 && !MinWeighLimits.IsMinWeighComplete(toleranceProfile.MinWeigh.TareWeight3, toleranceProfile.MinWeigh.SmallestNetWeight3))
                {
                    Logger.DebugFormat("MinWeigh setting {0} of profile entry with ID={1} is not defined", index, profileId);
                    responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Invalid);
                    return;
                }

                // This check comes after the lookup and slot checks, so a locked profile with an
                // incomplete slot still answers Invalid rather than InvalidContext.
                if (toleranceProfile.IsGwpLocked)
                {
                    responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.InvalidContext);
                    return;
                }

                // We need the user impersonation here since through TWIN, we are not logged in. Weird things happen (ProximityCardLoginViewModel is confused and its message handler not
                // deactivated) if we reset the profile while TWIN is currently logged in and configuring it.
                using (new ServiceAuditTrailUserScope())
                {
                    // Unfortunately, even if all the necessary fields are filled with some sensible value, the profile is still useless for the weighing process since the weighing gets
                    // modified by TolerancesToChainAdapter.ModifyWeighingModes(). To recognize this fact and ignore those profiles, resetting is our only choice.
                    var minWeighSettings = toleranceProfile.MinWeigh;

                    // Walks downward from 3 to index, so index 2 resets slot 3 and then slot 2 and
                    // leaves slot 1, while index 1 resets all three slots and the shared MinWeigh
                    // fields.
                    for (int i = 3; i >= index; --i)
                    {
                        ResetMinWeighSetting(minWeighSettings, i);
                    }

                    // We need to be sure that the profile really is modified and stored. Otherwise, the change gets lost and the profile is re-used as is.
                    if (toleranceProfile.HasChanged)
                    {
                        // When HasChanged is false nothing is stored, yet Accepted is still sent
                        // below.
                        using (var transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
                        {
                            _toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile);
                            // Complete is only reached when AddOrUpdateToleranceProfile returns
                            // without throwing.
                            transaction.Complete();
                        }
                    }

                    responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.Accepted);
                }
            }
            catch (System.InvalidOperationException ex)
            {
                // Any InvalidOperationException from the lookup, the reset or the store is turned
                // into InvalidContext; other exception types are not caught here.
                Logger.DebugFormat(CultureInfo.InvariantCulture, "Deletion of MinWeigh setting {0} with ID={1} failed. {2}", index, profileId, ex.Message);
                responseSender.Invoke(Descriptor.CommandName, SicsCommandResult.InvalidContext);
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// Index 1 sets the type to NoMinWeigh and clears the certificate, tolerance and factors
        /// shared by all slots as well as slot 1's weights. Indexes 2 and 3 clear only their own
        /// tare and smallest net weight, and any other index changes nothing.
        /// </summary>
        private static void ResetMinWeighSetting(IMinWeighConfiguration minWeighConfiguration, int index)
        {
            if (index == 1)
            {
                minWeighConfiguration.MinWeighType = MinWeighType.NoMinWeigh;
                minWeighConfiguration.CertificateId = null;
                minWeighConfiguration.WeighingTolerance = null;
                minWeighConfiguration.ExpansionFactor = null;
                minWeighConfiguration.SafetyFactor = null;
                minWeighConfiguration.TareWeight1 = null;
                minWeighConfiguration.SmallestNetWeight1 = null;
                return;
            }

            if (index == 2)
            {              
                minWeighConfiguration.TareWeight2 = null;
                minWeighConfiguration.SmallestNetWeight2 = null;
                return;
            }

            if (index == 3)
            {
                minWeighConfiguration.TareWeight3 = null;
                minWeighConfiguration.SmallestNetWeight3 = null;
            }
        }
    }
}
