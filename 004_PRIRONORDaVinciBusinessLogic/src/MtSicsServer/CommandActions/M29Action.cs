/*
 * Answers the M29 command through MSettingsActionBase, which receives the application object; this
 * class supplies the command descriptor and reports the loadcell's value release mode as the
 * current integer parameter value.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class M29Action : MSettingsActionBase
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M29", 2);

        private readonly ILoadcellSettings _loadcellSettings;

        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        protected override int CurrentParameterValue
        {
            // The enum is sent as its numeric value, so the wire value follows the enum numbering.
            get { return (int)_loadcellSettings.ValueReleaseMode; }
        }

        public M29Action(ILoadcellSettings loadcellSettings, IDaVinciApplication daVinciApplication)
            : base(daVinciApplication)
        {
            _loadcellSettings = loadcellSettings;
        }
    }
}
