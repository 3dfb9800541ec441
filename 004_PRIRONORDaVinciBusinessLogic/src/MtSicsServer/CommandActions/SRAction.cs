using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>SR</c>.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SR", Justification = "SR is well known command name")]
    public class SRAction : SRHostWeightBaseAction
    {
        /// <summary>
        /// The logger is exposed through Logger, so base class messages carry this type's name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SRAction));

        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SR", 1);

        /// <summary>
        /// Initializes a new instance of the <see cref="SRAction"/> class.
        /// </summary>
        /// <param name="resultStrategy">Strategy for creating main result.</param>
        /// <param name="weighingService">The weighing service.</param>
        /// <param name="loadcellSettings">The settings for the loadcell.</param>
        /// <param name="loadcell">The loadcell.</param>
        public SRAction(
            IHostResultStrategy resultStrategy,
            IBasicRemoteWeighingService weighingService,
            ILoadcellSettings loadcellSettings,
            ILoadcell loadcell)
            : base(resultStrategy, weighingService, loadcellSettings, loadcell, CommandDescriptor)
        {
        }

        /// <inheritdoc />
        protected override ILog Logger
        {
            // The base class logs through this property, so each command logs under its own type.
            get { return Log; }
        }

        /// <inheritdoc />
        protected override bool SendInstableWeightValue
        {
            // Returns true, so the base class sends weight values even when they are not stable.
            get { return true; }
        }
    }
}
