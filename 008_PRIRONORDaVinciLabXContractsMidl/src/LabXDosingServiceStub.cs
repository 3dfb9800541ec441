namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Collections;
    using global::System.IO;
    using global::PRIRONOR.Spectra.BaseFramework;
    using global::PRIRONOR.Spectra.MtRpc;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// This namespace contains LabX services and enumerations.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXDosingServiceStub : StubBase<ILabXDosingServiceServer>, ILabXDosingServiceStub
    {
        #region Public Fields
    
        /// <summary>
        /// Required MTU size for the LabXDosingService
        /// </summary>
        public const int LabXDosingServiceMtu = 3315; // 20 + 3295
    
        /// <summary>
        /// Interface Id of the LabXDosingService
        /// </summary>
        public const short LabXDosingServiceInterfaceId = 11;
        
        /// <summary>
        /// Interface version of the LabXDosingService
        /// </summary>
        public const byte LabXDosingServiceInterfaceVersion = 0;

        #endregion // PUBLIC FIELDS

        #region Constructors and Destructors

        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceStub"/> using the supplied target.
        /// Registers automatically at dispatcher.
        /// </summary>
        /// <param name="target">Server side implementation to address.</param>
        public LabXDosingServiceStub(ILabXDosingServiceServer target)
            : base(LabXDosingServiceInterfaceId, LabXDosingServiceInterfaceVersion, target)
        {}
        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceStub"/> using the supplied target.
        /// Registers automatically at dispatcher.
        /// </summary>
        /// <param name="target">Server side implementation to address.</param>
        /// <param name="dispatcher">Dispatcher to use to register this service.</param>
        public LabXDosingServiceStub(ILabXDosingServiceServer target, IRpcDispatcher dispatcher)
            : base(LabXDosingServiceInterfaceId, LabXDosingServiceInterfaceVersion, target, dispatcher)
        {}
        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceStub"/>.
        /// Registers automatically at dispatcher.
        /// </summary>
        public LabXDosingServiceStub()
            : base(LabXDosingServiceInterfaceId, LabXDosingServiceInterfaceVersion)
        {}
        #endregion
        
        /// <inheritdoc />
        /// <summary>
        /// Returns all available request handler definitions
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXDosingServiceServer>> RequestHandlerDefinitions
        {
            // The tuple order is procedure index, whether the call is two-way, buffer size, and
            // handler. The sizes must match the sizes the proxy passes to CreateTwoWayRequest for
            // the same index.
            get
            {
                return new []
                {   
                    new RequestHandlerDefinition<ILabXDosingServiceServer>(StartDosingProcedureIndex, true, LabXDosingServiceMtu, StartDosing), 
                    new RequestHandlerDefinition<ILabXDosingServiceServer>(MoveDosingHeadProcedureIndex, true, 16, MoveDosingHead), 
                    new RequestHandlerDefinition<ILabXDosingServiceServer>(MoveRackProcedureIndex, true, 21, MoveRack), 
                    new RequestHandlerDefinition<ILabXDosingServiceServer>(BuildPumpPressureProcedureIndex, true, 11, BuildPumpPressure), 
                };
            }
        }
        
        #region Procedure: StartDosing

        /// <summary>
        /// Callback handler for StartDosing procedure
        /// </summary>
        private void StartDosing(ILabXDosingServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // The arguments are read in the order the proxy wrote them: one request object per
            // call.
            SerializerReader deserializer = new SerializerReader(arguments);
            var parameters = deserializer.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.StartDosingRequest>();
            // Nothing is written to the response stream, so a successful return sends an empty
            // reply. An exception from the target becomes the error reply that the proxy turns
            // back into an exception.
            target.StartDosing(parameters); // may throw
        }

        #endregion // PROCEDURE: StartDosing
        #region Procedure: MoveDosingHead

        /// <summary>
        /// Callback handler for MoveDosingHead procedure
        /// </summary>
        private void MoveDosingHead(ILabXDosingServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader deserializer = new SerializerReader(arguments);
            var parameters = deserializer.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.MoveDosingHeadPositionRequest>();
            target.MoveDosingHead(parameters); // may throw
        }

        #endregion // PROCEDURE: MoveDosingHead
        #region Procedure: MoveRack

        /// <summary>
        /// Callback handler for MoveRack procedure
        /// </summary>
        private void MoveRack(ILabXDosingServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader deserializer = new SerializerReader(arguments);
            var parameters = deserializer.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.MoveRackRequest>();
            target.MoveRack(parameters); // may throw
        }

        #endregion // PROCEDURE: MoveRack
        #region Procedure: BuildPumpPressure

        /// <summary>
        /// Callback handler for BuildPumpPressure procedure
        /// </summary>
        private void BuildPumpPressure(ILabXDosingServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // This procedure takes no arguments, so the arguments stream is left unread.
            target.BuildPumpPressure(); // may throw
        }

        #endregion // PROCEDURE: BuildPumpPressure

        /// <summary>
        /// The method id of StartDosing.
        /// </summary>
        private const byte StartDosingProcedureIndex = 0x00;

        /// <summary>
        /// The method id of MoveDosingHead.
        /// </summary>
        private const byte MoveDosingHeadProcedureIndex = 0x01;

        /// <summary>
        /// The method id of MoveRack.
        /// </summary>
        private const byte MoveRackProcedureIndex = 0x02;

        /// <summary>
        /// The method id of BuildPumpPressure.
        /// </summary>
        private const byte BuildPumpPressureProcedureIndex = 0x03;
    }
}
