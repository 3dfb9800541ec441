namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;

    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    ///     Client class for remote procedure call interface IDosingLiftCallback. Method calls are directly forwarded via the RPC communication.
    /// </summary>
    public class DosingLiftCallbackProxy 
        : ProxyBase,
          IDosingLiftCallbackProxy
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int32 DosingLiftCallbackMtu = 14;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 DosingLiftCallbackInterfaceId = 92;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DosingLiftCallbackInterfaceVersion = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const Int32 OnMovementResultProcedureIndex = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Boolean _disposed;
        

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftCallbackProxy(Byte targetNodeId) : 
                base(targetNodeId, DosingLiftCallbackInterfaceId, DosingLiftCallbackInterfaceVersion)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingLiftCallbackProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(
                targetNodeId,
                DosingLiftCallbackInterfaceId,
                DosingLiftCallbackInterfaceVersion,
                dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                yield break;
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMovementResult(MovementResult movementResult)
        {
            var request = this.CreateOneWayRequest(OnMovementResultProcedureIndex, DosingLiftCallbackMtu);
            var arguments = new SerializerWriter(request.Arguments);
            arguments.Write(movementResult);

            this.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(Boolean disposing)
        {
            if (this._disposed == false)
            {
                this._disposed = true;
                // no managed resources to free here
            }

            base.Dispose(disposing);
        }
    }
}
