/*
 * Supplies the software history for command XU0004: only entries without a hardware id, oldest
 * first.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
	public class XU0004Action : SoftwareDownloadHistoryAction
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0004");

		public override SicsCommandDescriptor Descriptor => CommandDescriptor;

	    protected override System.Collections.Generic.ICollection<SoftwareHistory> GetHistory()
		{
			// The whole repository is copied into a list before filtering; entries whose
			// HardwareId is null are kept and sorted ascending by CreatedAt, and an empty
			// repository yields an empty collection.
			return ServiceLocator.Default.GetInstance<DaVinciDatabase>().SettingDal.SoftwareHistoryRepository.ToList().Where(x => x.HardwareId == null).OrderBy(x => x.CreatedAt).ToList();
		}
	}
}
