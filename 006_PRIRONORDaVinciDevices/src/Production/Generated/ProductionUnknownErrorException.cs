using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    /// <summary>
    /// RpcException representing result code 1024.
	/// <para>Unknown error</para>
	/// <para>Default implementation value: Unknown error</para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ProductionUnknownErrorException : RpcException
    {
        /// <summary>
        /// Designated result code for ProductionUnknownErrorException.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1024;

		/// <summary>
		/// Default implementation value: Unknown error.
		/// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ProductionUnknownErrorException() : base(1024, "Unknown error")
        {
        }
    }
}
