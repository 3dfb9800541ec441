using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
	/// <summary>
	/// Internal Ionizer isn't available
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InternalIonizerInternalIonizerNotAvailableException : RpcException
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1025;
		
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InternalIonizerInternalIonizerNotAvailableException() : base(Id, "Internal Ionizer is not available")
		{
		}
	}
}
