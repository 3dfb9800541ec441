using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
	/// <summary>
	/// Error during request
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class InternalIonizerUnknownErrorException : RpcException
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1024;
		
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public InternalIonizerUnknownErrorException() : base(Id, "Unknown error")
		{
		}
	}
}
