using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>SRU</c>.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SRU", Justification = "SRU is well known command name")]
    public class SRUAction : SRDisplayWeightBaseAction
    {
        /// <summary>
        /// Used through the Logger override, so base class log entries are tagged with SRUAction.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SRUAction));

        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SRU", 1);

        /// <summary>
        /// Initializes a new instance of the <see cref="SRUAction"/> class.
        /// </summary>
        /// <param name="remoteWeighingService">The weighing service.</param>
        /// <param name="loadcellSettings">The settings for the loadcell.</param>
        /// <param name="loadcell">The loadcell.</param>
        public SRUAction(IRemoteWeighingService remoteWeighingService, ILoadcellSettings loadcellSettings, ILoadcell loadcell)
            : base(remoteWeighingService, loadcellSettings, loadcell, CommandDescriptor)
        {
        }

        /// <inheritdoc />
        protected override ILog Logger
        {
            // The base class logs through this property, so entries carry this command's type.
            get { return Log; }
        }

        /// <inheritdoc />
        protected override bool SendInstableWeightValue
        {
            // Returns true, so the base class also sends instable display weights for SRU.
            get { return true; }
        }
    }
}
