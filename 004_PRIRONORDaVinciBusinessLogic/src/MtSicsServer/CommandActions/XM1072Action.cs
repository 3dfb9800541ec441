/*
 * Handles the XM1072 SICS command, which deletes one tolerance profile given by its ID. The reply
 * is "L" for a wrong argument count, an unparsable ID or an unknown ID. It is "I" when the profile
 * is the default or deletion throws InvalidOperationException, and "A" after a successful delete.
 * Deletion runs inside a ServiceAuditTrailUserScope and a lock transaction scope that is completed
 * after the delete returns.
 */
#region Using

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XM1072Action : SicsCommandActionBase
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(XM1072Action));

		private readonly IToleranceProfileService _toleranceProfileService;

		public XM1072Action(IToleranceProfileService toleranceProfileService)
		{
			ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");

			_toleranceProfileService = toleranceProfileService;
		}

		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1072");

		public override SicsCommandDescriptor Descriptor
		{
			get { return CommandDescriptor; }
		}

		public override void Execute(SicsCommand command, CommandSender responseSender)
		{
			// Exactly one argument is required; any other count is answered with "L" without
			// logging.
			if (command.ParseArgumentList().Count != 1)
			{
				responseSender(Descriptor.CommandName, "L");
				return;
			}

			ulong toleranceProfileId;
			if (!command.TryGetUInt64Argument(0, out toleranceProfileId))
			{
				Logger.Debug("Invalid number specified");
				responseSender(Descriptor.CommandName, "L");
				return;
			}

			try
			{
				var toleranceProfile = _toleranceProfileService.ToleranceProfiles.FirstOrDefault(x => x.ProfileId.CastToULong() == toleranceProfileId);
				if (toleranceProfile == null)
				{
					Logger.DebugFormat(CultureInfo.InvariantCulture, "Deletion failed. Could not locate '{0}' with ID='{1}'", typeof(ToleranceProfile).Name, toleranceProfileId);
					responseSender(Descriptor.CommandName, "L");
					return;
				}

				// The default profile is never deleted; the client gets "I" instead of "L" to tell
				// this apart from a missing ID.
				if (toleranceProfile.IsDefault)
				{
					Logger.DebugFormat(CultureInfo.InvariantCulture, "Default '{0}' with ID='{1}' cannot be deleted", typeof(ToleranceProfile).Name, toleranceProfileId);
					responseSender(Descriptor.CommandName, "I");
					return;
				}

				using (new ServiceAuditTrailUserScope())
				{
					// Complete is reached only if DeleteToleranceProfile returns, and "A" is sent
					// only after the transaction scope has been disposed.
					using (ITransactionScope scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
					{
						_toleranceProfileService.DeleteToleranceProfile(toleranceProfile);
						scope.Complete();
					}

					responseSender(Descriptor.CommandName, "A");
				}
			}
			catch (InvalidOperationException e)
			{
				// Only InvalidOperationException is handled here; it is logged with the ID and
				// answered with "I", and other exceptions are not caught in this method.
				Logger.DebugFormat(CultureInfo.InvariantCulture, "Deletion of '{0}' with ID='{1}' failed. {2}", typeof(ToleranceProfile).Name, toleranceProfileId, e.Message);
				responseSender(Descriptor.CommandName, "I");
			}
		}
	}
}
