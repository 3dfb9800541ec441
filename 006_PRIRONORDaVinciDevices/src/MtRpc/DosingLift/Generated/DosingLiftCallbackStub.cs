namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;  
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;

    /// <summary>
    ///     RPC server for interface IDosingLiftCallback. Remote procedure calls are forwarded to the implementation class.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingLiftCallbackStub 
        : 
            StubBase<IDosingLiftCallbackServer>, 
            IDosingLiftCallbackStub 
    {
        /// <summary>
        /// Mtu size of interface.
        /// </summary>
        public const Int32 DosingLiftCallbackMtu = 14;

        /// <summary>
        /// Id of interface.
        /// </summary>
        public const Int16 DosingLiftCallbackInterfaceId = 92;

        /// <summary>
        /// Version of interface.
        /// </summary>
        public const byte DosingLiftCallbackInterfaceVersion = 0;

        /// <summary>
        /// Index of procedure OnMovementResult.
        /// </summary>
        private const Byte OnMovementResultProcedureIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingLiftCallbackStub"/> class.
        /// </summary>
        /// <param name="target">
        /// The target object for remote procedure calls.
        /// </param>
        public DosingLiftCallbackStub(IDosingLiftCallbackServer target) : base(
            DosingLiftCallbackInterfaceId, DosingLiftCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingLiftCallbackStub"/> class.
        /// </summary>
        /// <param name="target">
        /// The target object for remote procedure calls.
        /// </param>
        /// <param name="dispatcher">
        /// The dispatcher to dispatch the RPC messages.
        /// </param>
        public DosingLiftCallbackStub(IDosingLiftCallbackServer target, IRpcDispatcher dispatcher) : base(
                DosingLiftCallbackInterfaceId,
                DosingLiftCallbackInterfaceVersion,
                target,
                dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingLiftCallbackStub"/> class.
        /// </summary>
        public DosingLiftCallbackStub() : base(DosingLiftCallbackInterfaceId, DosingLiftCallbackInterfaceVersion)
        {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<IDosingLiftCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                           {
                               new RequestHandlerDefinition<IDosingLiftCallbackServer>(
                                   OnMovementResultProcedureIndex,
                                   false,
                                   DosingLiftCallbackMtu,
                                   OnMovementResult)
                           };
            }
        }

        private void OnMovementResult(
            IDosingLiftCallbackServer target,
            IRpcRequestHeader header,
            System.IO.Stream arguments,
            System.IO.Stream response
            )
        {
            var argumentsReader = new SerializerReader(arguments);
            
            var movementResult = argumentsReader.ReadEnum<MovementResult>();
            target.OnMovementResult(movementResult);
        }
    }
}
