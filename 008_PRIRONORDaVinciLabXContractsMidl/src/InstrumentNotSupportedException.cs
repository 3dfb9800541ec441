using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	/// <summary>Not supported by the instrument</summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InstrumentNotSupportedException : PRIRONOR.Spectra.MtRpc.RpcException {
		/// <summary>Gets the identifier for this exception type.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 10004;

		/// <summary>Initializes a new instance of the <see cref="InstrumentNotSupportedException" /> class.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InstrumentNotSupportedException() : base(10004, "Not supported by the instrument") {
		}
	}
}
