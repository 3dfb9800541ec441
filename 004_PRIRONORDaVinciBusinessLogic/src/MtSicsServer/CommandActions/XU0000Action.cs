/*
 * Binds the base lock and unlock list behaviour to command XU0000, passing a fixed unlock code to
 * the base constructor, and always allows unlocking.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XU0000Action : LockUnlockListAction
	{
		public const string XU0000UnlockCode = "4715";

		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable")]
		public static readonly SicsCommandDescriptor XU0000Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0000");

		public XU0000Action(ISicsServer sicsServer)
			: base(sicsServer, XU0000Descriptor, XU0000UnlockCode)
		{
		}

		protected override bool IsUnlockAllowed
		{
            // Unlocking is never refused by this command.
            get { return true; }
        }
	}
}
