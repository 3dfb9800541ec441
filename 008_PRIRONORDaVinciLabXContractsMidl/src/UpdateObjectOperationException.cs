using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	/// <summary>Not possible updating the object</summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class UpdateObjectOperationException : PRIRONOR.Spectra.MtRpc.RpcException {
		/// <summary>Gets the identifier for this exception type.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 10006;

		/// <summary>Initializes a new instance of the <see cref="UpdateObjectOperationException" /> class.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public UpdateObjectOperationException() : base(10006, "Not possible updating the object") {
		}
	}
}
