// Stand-in: namespaces that the generated contract files name in `using` lines but draw no type
// from. Declaring them (empty) here lets those lines resolve; nothing is added to the assembly.
namespace PRIRONOR.Spectra.BaseFramework.Logging.Abstractions { }
namespace PRIRONOR.Spectra.BaseFramework.Tracing { }
namespace PRIRONOR.Spectra.BaseFramework.Collections { }
namespace PRIRONOR.Spectra.Communication.Abstractions { }
namespace PRIRONOR.Spectra.Communication.Validation { }
namespace PRIRONOR.Spectra.Communication.Interfaces { }
namespace PRIRONOR.Spectra.Communication.Diagnostics { }
namespace PRIRONOR.Spectra.Diagnostics { }
namespace PRIRONOR.Spectra.MtRpc.Fundamental { }
namespace PRIRONOR.Spectra.MtRpc.Exceptions { }
namespace PRIRONOR.Spectra.MtRpc.Contracts.TypeHandling { }
namespace PRIRONOR.Spectra.MtRpc.Common { }
namespace PRIRONOR.Spectra.MtRpc.Helpers { }
namespace PRIRONOR.Spectra.MtRpc.Attributes { }
namespace PRIRONOR.Spectra.MtRpc.Server { }
namespace PRIRONOR.Spectra.MtRpc.Client { }
