// The generated repository interfaces and entities of PRIRONOR.DaVinci.Database import the namespaces
// PRIRONOR.Spectra.Database.Queries and PRIRONOR.Spectra.Database.SchemaBinding but call no type of them;
// each namespace holds only this marker so that the imports resolve.
namespace PRIRONOR.Spectra.Database.Queries
{
	public static class NamespaceDoc
	{
	}
}

namespace PRIRONOR.Spectra.Database.SchemaBinding
{
	public static class NamespaceDoc
	{
	}
}
