using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    /// <summary>
    /// RpcException representing result code 1027.
	/// <para>Not stored</para>
	/// <para>Default implementation value: Not stored</para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class ProductionNotStoredException : RpcException
    {
        /// <summary>
        /// Designated result code for ProductionNotStoredException.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1027;

		/// <summary>
		/// Default implementation value: Not stored.
		/// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ProductionNotStoredException() : base(1027, "Not stored")
        {
        }
    }
}
