using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Returns the weighing mode
    /// </summary>
    public class M01Action : MSettingsActionBase
    {
        #region Static Members

        /// <summary>
        /// Defines the command descriptor to trigger this action.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("M01", SicsCommandType.SetWithParameterAndTrigger);

        #endregion Static Members

        #region Private Members

        /// <summary>
        /// Not null-checked here, unlike the application in the base class. A null only fails when
        /// CurrentParameterValue is first read.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="M01Action"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="daVinciApplication">The da vinci application.</param>
        public M01Action(ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication)
            : base(daVinciApplication)
        {
            _loadcellSettings = loadcellSettings;
        }

        #endregion Constructor

        #region Public Members

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public override SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        #endregion Public Members

        #region MSettingsActionBase

        /// <summary>
        /// The weighing mode is sent and compared as its underlying enum integer, so renumbering
        /// the enum changes what clients see and must send.
        /// </summary>
        protected override int CurrentParameterValue
        {
            get
            {
                // A cast with no range check: whatever number the enum holds is reported as it is.
                return (int)_loadcellSettings.WeighingMode;
            }
        }

        #endregion MSettingsActionBase
    }
}
