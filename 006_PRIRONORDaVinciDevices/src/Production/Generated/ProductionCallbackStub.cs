using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using System.IO;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
	/// <summary>
	/// Factory code for the ProductionCallback interface for the servant side.
	/// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class ProductionCallbackStub : StubBase<IProductionCallbackServer>, IProductionCallbackStub
    {

        /// <summary>
        /// MTU Size of the ProductionCallback connectionless interface. 
        /// Any message used for a ProductionCallback connectionless request or indication must have a length equal or lower than this value.
        /// </summary>
        public const int ProductionCallbackMtu = 11;

		/// <summary>
		/// Interface id of the ProductionCallback interface.
		/// </summary>
		public const short ProductionCallbackInterfaceId = 72;

		/// <summary>
		/// Version of the ProductionCallback interface.
		/// </summary>
		public const byte ProductionCallbackInterfaceVersion = 0;

		/// <summary>
		/// Procedure index of OnProcessStateUpdate procedure.
		/// </summary>
		private const byte OnProcessStateUpdateProcedureIndex = 0;

        #region Construction
        /// <summary>
        /// <see cref="Object"/>
        /// </summary> 		
		public ProductionCallbackStub(IProductionCallbackServer target) : base(ProductionCallbackInterfaceId, ProductionCallbackInterfaceVersion, target)
        {
		}

        /// <summary>
        /// <see cref="Object"/>
        /// </summary> 		
		public ProductionCallbackStub(IProductionCallbackServer target, IRpcDispatcher dispatcher) : base(ProductionCallbackInterfaceId, ProductionCallbackInterfaceVersion, target, dispatcher)
        {
		}

        /// <summary>
        /// <see cref="Object"/>
        /// </summary> 		
		public ProductionCallbackStub() : base(ProductionCallbackInterfaceId, ProductionCallbackInterfaceVersion)
        {
		}

        #endregion

        /// <summary>
        /// Gets a list of all request handler definitions for a specific interface version.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<IProductionCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<IProductionCallbackServer>[]
                {
					new RequestHandlerDefinition<IProductionCallbackServer>(OnProcessStateUpdateProcedureIndex, false, ProductionCallbackMtu, this.OnProcessStateUpdate), 
                };
            }
        }

        private void OnProcessStateUpdate(IProductionCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
			target.OnProcessStateUpdate();
        }
    }
}
