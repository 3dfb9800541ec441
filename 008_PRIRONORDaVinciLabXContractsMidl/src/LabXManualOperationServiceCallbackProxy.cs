namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	using System;
	using System.Collections.Generic;
	using PRIRONOR.Spectra.MtRpc;
	using PRIRONOR.Spectra.MtRpc.Serializer;

	# pragma warning disable 1591

	/// <summary>
	/// Callback for LabXManualOperationService.
	/// </summary>
	public class LabXManualOperationServiceCallbackProxy : ProxyBase, ILabXManualOperationServiceCallbackProxy
	{
		#region Private Members
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private bool _disposed;
		
		#endregion
		
		#region Error Codes
	
		#endregion Error Codes
		
		#region Messages Sizes
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Int32 LabXManualOperationServiceCallbackMtu = 11;
		#endregion Messages Sizes
		
		#region Interface Information
		/// <summary>
		/// Gets the interface ID.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Int16 LabXManualOperationServiceCallbackInterfaceId = 14;
		/// <summary>
		/// Gets the API version ID.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const Byte LabXManualOperationServiceCallbackInterfaceVersion = 0;
		#endregion
		
		#region Methods and response handlers
		/// <summary>
		/// Method index for OnScreenFinished.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private const int OnScreenFinishedProcedureIndex = 0;
		#endregion Methods and response handlers
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] 
		public LabXManualOperationServiceCallbackProxy(byte targetNodeId) : base(targetNodeId, LabXManualOperationServiceCallbackInterfaceId, LabXManualOperationServiceCallbackInterfaceVersion)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXManualOperationServiceCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")] 
		public LabXManualOperationServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, LabXManualOperationServiceCallbackInterfaceId, LabXManualOperationServiceCallbackInterfaceVersion, dispatcher)
		{
		}

		/// <summary>
		/// Gets a list of RPC handlers along with handler functions.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
		{
			get
			{
				return new ResponseHandlerDefinition[] { };
			}
		}
		
		/// <inheritdoc />
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public void OnScreenFinished()
        {
            IRpcMessage request = CreateOneWayRequest(OnScreenFinishedProcedureIndex, LabXManualOperationServiceCallbackMtu);
            SendOneWayRequest(request);
		}
	
		/// <summary>
		/// Creates an exception based on exception identifier.
		/// </summary>
		/// <param name="exceptionId">Exception identifier.</param>
		/// <returns>Exception.</returns>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private new Exception CreateException(Int16 exceptionId)
        {
            switch (exceptionId)
            {

            default:
                return CreateFrameworkException(exceptionId);
            }
        }
		/// <summary>
		/// Disposes the object and all its resources.
		/// </summary>
		/// <param name="disposing">True is disposing (should dispose managed objects).</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{

				_disposed = true;
			}
			base.Dispose(disposing);
		}
	}
	# pragma warning restore 1591
}
