using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    /// <summary>
    /// RpcException representing result code 1025.
	/// <para>Invalid parameter</para>
	/// <para>Default implementation value: Invalid parameter</para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ProductionInvalidParamException : RpcException
    {
        /// <summary>
        /// Designated result code for ProductionInvalidParamException.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1025;

		/// <summary>
		/// Default implementation value: Invalid parameter.
		/// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ProductionInvalidParamException() : base(1025, "Invalid parameter")
        {
        }
    }
}
