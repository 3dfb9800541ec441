using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// SICS command action for the list lock command XM0000.
    /// </summary>
    public class XM0000Action : LockUnlockListAction
    {
        /// <summary>
        /// The default unlock code for command XM0000.
        /// </summary>
        public const string XM0000UnlockCode = "4713";
        
        /// <summary>
        /// The command descriptor for XM0000.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable")]
        public static readonly SicsCommandDescriptor XM0000Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0000");
     
        /// <summary>
        /// Initializes a new instance of the XM0000Action class.
        /// </summary>
        /// <param name="sicsServer">Specifies the SICS server object to use.</param>
        public XM0000Action(ISicsServer sicsServer)
            : base(sicsServer, XM0000Descriptor, XM0000UnlockCode)
        {
        }

        /// <summary>
        /// Gets a flag whether the unlock method for XM0000 is enabled.
        /// </summary>
        protected override bool IsUnlockAllowed
        {
            // Unlocking is always permitted for this command; the base class decides how the code
            // is checked.
            get { return true;  }
        }
   }
}
