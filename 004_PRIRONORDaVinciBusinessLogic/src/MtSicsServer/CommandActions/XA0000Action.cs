/*
 * Binds the XA0000 command to the lock and unlock handling of LockUnlockListAction, passing the
 * base class a fixed unlock code, and overrides IsUnlockAllowed to return true on every call.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class XA0000Action : LockUnlockListAction
    {
        [SuppressMessage(
            "Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "SicsCommandDescriptor is immutable")]
        public static readonly SicsCommandDescriptor XA0000Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA0000");

        /// <summary>
        /// Given to the base constructor together with the descriptor.
        /// </summary>
        public const string XA0000UnlockCode = "4714";

        public XA0000Action(ISicsServer sicsServer)
            : base(sicsServer, XA0000Descriptor, XA0000UnlockCode)
        {
        }

        /// <summary>
        /// A constant true with no state or condition behind it.
        /// </summary>
        protected override bool IsUnlockAllowed
        {
            get
            {
                return true;
            }
        }
    }
}
