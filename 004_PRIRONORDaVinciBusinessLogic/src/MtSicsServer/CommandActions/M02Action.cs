using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.MtSics.Server;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Returns the environment mode
    /// </summary>
    public class M02Action : MSettingsActionBase
    {
        #region Static Members

        /// <summary>
        /// Defines the command descriptor to trigger this action.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("M02", SicsCommandType.SetWithParameterAndTrigger);

        #endregion Static Members

        #region Private Members

        /// <summary>
        /// Not null-checked here. A null settings object only fails when a command first reads the
        /// environment mode.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="M02Action"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="daVinciApplication">The da vinci application.</param>
        public M02Action(ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication)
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
        /// The environment mode travels as its underlying enum integer, so reordering or
        /// renumbering the enum changes the protocol values.
        /// </summary>
        protected override int CurrentParameterValue
        {
            get
            {
                // A plain cast. Clients must send exactly this integer for the one-argument check
                // to answer OK.
                return (int)_loadcellSettings.EnvironmentMode;
            }
        }

        #endregion MSettingsActionBase
    }
}
