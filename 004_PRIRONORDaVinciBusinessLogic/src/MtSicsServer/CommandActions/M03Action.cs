using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Returns the current autozero setting
    /// </summary>
    public class M03Action : MSettingsActionBase
    {
        #region Static Members

        /// <summary>
        /// Defines the command descriptor to trigger this action.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
            new SicsCommandDescriptor("M03", SicsCommandType.SetWithParameterAndTrigger);

        #endregion Static Members

        #region Private Members

        /// <summary>
        /// Not null-checked. A null settings object fails only when the autozero value is first
        /// read.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="M03Action"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="daVinciApplication">The da vinci application.</param>
        public M03Action(ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication)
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
        /// Gets the current parameter value. 0 is disabled, 1 is enabled.
        /// </summary>
        /// <value>The parameter value.</value>
        protected override int CurrentParameterValue
        {
            get
            {
                // The flag is mapped to 1 or 0. Any other number a client sends, such as 2, fails
                // the check with a parameter error.
                return (_loadcellSettings.AutomaticZeroDrift) ? 1 : 0;
            }
        }

        #endregion MSettingsActionBase
    }
}
