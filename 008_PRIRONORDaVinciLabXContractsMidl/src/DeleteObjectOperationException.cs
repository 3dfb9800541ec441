using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	/// <summary>Not possible deleting the object</summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class DeleteObjectOperationException : PRIRONOR.Spectra.MtRpc.RpcException {
		/// <summary>Gets the identifier for this exception type.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 10005;

		/// <summary>Initializes a new instance of the <see cref="DeleteObjectOperationException" /> class.</summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public DeleteObjectOperationException() : base(10005, "Not possible deleting the object") {
		}
	}
}
