using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	/// <summary>No public key registered on the instrument</summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InstrumentNoPublicKeyRegisteredException : PRIRONOR.Spectra.MtRpc.RpcException {
		/// <summary>Gets the identifier for this exception type.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 10100;

		/// <summary>Initializes a new instance of the <see cref="InstrumentNoPublicKeyRegisteredException" /> class.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InstrumentNoPublicKeyRegisteredException() : base(10100, "No public key registered on the instrument") {
		}
	}
}
