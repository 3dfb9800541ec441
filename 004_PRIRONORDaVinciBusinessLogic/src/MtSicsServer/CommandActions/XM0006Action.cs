using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to browse software download history.
    /// </summary>
    public class XM0006Action : SoftwareDownloadHistoryAction
    {
        /// <summary>
        /// The XM0006 command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0006");

        /// <summary>
        /// Gets the command descriptor this action is bound to.
        /// </summary>
        public override SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Gets the software download history.
        /// </summary>
        /// <returns>The software download history.</returns>
        protected override ICollection<SoftwareHistory> GetHistory()
        {
            // Only entries with a hardware id are listed, oldest first. The first ToList loads the
            // whole repository into memory before the filter and sort run.
            return ServiceLocator.Default.
                GetInstance<DaVinciDatabase>().
                SettingDal.
                SoftwareHistoryRepository.
                ToList().
                Where(x => x.HardwareId != null).
                OrderBy(x => x.CreatedAt).
                ToList();
        }
    }
}
