using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	/// <summary>Device is not attached or not reachable</summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class PlugAndPlayDeviceException : PRIRONOR.Spectra.MtRpc.RpcException {
		/// <summary>Gets the identifier for this exception type.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 10007;

		/// <summary>Initializes a new instance of the <see cref="PlugAndPlayDeviceException" /> class.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PlugAndPlayDeviceException() : base(10007, "Device is not attached or not reachable") {
		}
	}
}
