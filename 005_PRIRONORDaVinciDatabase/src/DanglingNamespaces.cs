// Stand-in: namespaces that some entity and repository files name in `using` lines but draw no
// type from. Declaring them (empty) here lets those lines resolve; nothing is added to the assembly.
namespace PRIRONOR.Spectra.DataAccess { }
namespace PRIRONOR.Spectra.Core { }
namespace PRIRONOR.Spectra.Base { }
namespace PRIRONOR.Spectra.BaseFramework.Data { }
namespace PRIRONOR.DaVinci.Base.Common { }
