using System.Collections.Generic;

namespace PRIRONOR.Spectra.Database
{
	public interface IVersionInfoRepository : IRepository<VersionInfo>
	{
		ICollection<VersionInfo> SelectByVersionedObject(string VersionedObject);
	}
}
