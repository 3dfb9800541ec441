namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    ///     stub class for linear position control callback interface
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PositionControlCallbackStub : StubBase<IPositionControlCallbackServer>, IPositionControlCallbackStub
    {
        /// <summary>
        ///     MTU value declared in response for request moving the target in linear direction
        /// </summary>
        public const int PositionControlCallbackMtu = 24;

        /// <summary>
        ///     The interface id for linear position control callback
        /// </summary>
        public const short PositionControlCallbackInterfaceId = 2002;

        /// <summary>
        ///     The interface version for linear position control callback
        /// </summary>
        public const byte PositionControlCallbackInterfaceVersion = 0;

        /// <summary>
        ///     The index for the request to notify callee about the result of a move to an absolute position
        /// </summary>
        private const byte OnMoveToAbsolutePositionResultProcedureIndex = 0;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PositionControlCallbackStub" /> class.
        /// </summary>
        /// <param name="target">
        ///     The target.
        /// </param>
        public PositionControlCallbackStub(IPositionControlCallbackServer target)
            : base(PositionControlCallbackInterfaceId, PositionControlCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PositionControlCallbackStub" /> class.
        /// </summary>
        /// <param name="target">
        ///     The target.
        /// </param>
        /// <param name="dispatcher">
        ///     The dispatcher.
        /// </param>
        public PositionControlCallbackStub(IPositionControlCallbackServer target, IRpcDispatcher dispatcher)
            : base(PositionControlCallbackInterfaceId, PositionControlCallbackInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PositionControlCallbackStub" /> class.
        /// </summary>
        public PositionControlCallbackStub()
            : base(PositionControlCallbackInterfaceId, PositionControlCallbackInterfaceVersion)
        {
        }

        /// <summary>
        ///     Gets the request handler definitions of linear position control callback interface
        /// </summary>
        /// <value>
        ///     The request handler definitions.
        /// </value>
        public sealed override IEnumerable<RequestHandlerDefinition<IPositionControlCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IPositionControlCallbackServer>(OnMoveToAbsolutePositionResultProcedureIndex, false, PositionControlCallbackMtu, OnMoveToAbsolutePositionResult)
                };
            }
        }

        /// <summary>
        ///     on move to absolute position result procedure call dispatcher
        /// </summary>
        /// <param name="target">
        ///     Target object
        /// </param>
        /// <param name="header">
        ///     rpc message header
        /// </param>
        /// <param name="arguments">
        ///     arguments of procedure call
        /// </param>
        /// <param name="response">
        ///     response to be outputted
        /// </param>
        private void OnMoveToAbsolutePositionResult(IPositionControlCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var inParameters = new SerializerReader(arguments);
            var controlIdentifier = inParameters.ReadEnum<PositionControlIdentifier>();
            var segmentIndex = inParameters.ReadUInt8();
            var result = inParameters.ReadEnum<MoveToAbsolutePositionStatus>();
            var finalPosition = inParameters.ReadFloat32();

            target.OnMoveToAbsolutePositionResult(header, controlIdentifier, segmentIndex, result, finalPosition);
        }
    }
}
