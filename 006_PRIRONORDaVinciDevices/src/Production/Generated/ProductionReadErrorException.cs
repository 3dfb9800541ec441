using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    /// <summary>
    /// RpcException representing result code 1026.
	/// <para>Read error</para>
	/// <para>Default implementation value: Read error</para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ProductionReadErrorException : RpcException
    {
        /// <summary>
        /// Designated result code for ProductionReadErrorException.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1026;

		/// <summary>
		/// Default implementation value: Read error.
		/// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ProductionReadErrorException() : base(1026, "Read error")
        {
        }
    }
}
