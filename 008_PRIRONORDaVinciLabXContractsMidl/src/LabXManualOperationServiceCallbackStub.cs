namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    # pragma warning disable 1591

    /// <summary>
    /// Callback for LabXManualOperationService.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXManualOperationServiceCallbackStub : StubBase<ILabXManualOperationServiceCallbackServer>, ILabXManualOperationServiceCallbackStub
    {
        #region Messages Sizes

        public const Int32 LabXManualOperationServiceCallbackMtu = 11;
        #endregion Messages Sizes

        #region Interface Information
        /// <summary>
        /// Gets the interface ID.
        /// </summary>
        public const Int16 LabXManualOperationServiceCallbackInterfaceId = 14;

        /// <summary>
        /// Gets the API version ID.
        /// </summary>
        public const Byte LabXManualOperationServiceCallbackInterfaceVersion = 0;
        #endregion

        #region Methods and response handlers
        /// <summary>
        ///  Method index for OnScreenFinished.
        /// </summary>
        private const Byte OnScreenFinishedProcedureIndex = 0;
        #endregion Methods and response handlers

        /// <summary>
        /// Initializes an instance of the class with the given callback target.
        /// </summary>
        /// <param name="target">Reference to callback object.</param>
        public LabXManualOperationServiceCallbackStub(ILabXManualOperationServiceCallbackServer target)
            : base(LabXManualOperationServiceCallbackInterfaceId, LabXManualOperationServiceCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes an instance of the class with the given callback target and dispatcher.
        /// </summary>
        /// <param name="target">Reference to callback object.</param>
        /// <param name="dispatcher">RCP Dispatcher to process service requests.</param>
        public LabXManualOperationServiceCallbackStub(ILabXManualOperationServiceCallbackServer target, IRpcDispatcher dispatcher)
            : base(LabXManualOperationServiceCallbackInterfaceId, LabXManualOperationServiceCallbackInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        /// <remarks>
        /// A subclass is required to override the <see cref="StubBase{T}.Target"/> property to provide a target object. <br/>
        /// The <see cref="StubBase{T}.Target"/> is marked abstract to help prevent forgetting provide an implementation. <br/>
        /// The <see cref="StubBase{T}.Target"/> should remain hidden from the users.
        /// </remarks>
        public LabXManualOperationServiceCallbackStub()
            : base(LabXManualOperationServiceCallbackInterfaceId, LabXManualOperationServiceCallbackInterfaceVersion)
        {
        }

        /// <summary>
        /// Gets a list of RPC handlers along with handler functions.
        /// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXManualOperationServiceCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXManualOperationServiceCallbackServer>[] { 
                new RequestHandlerDefinition<ILabXManualOperationServiceCallbackServer>(OnScreenFinishedProcedureIndex, false, LabXManualOperationServiceCallbackMtu, OnScreenFinished) };
            }
        }
        private void OnScreenFinished(ILabXManualOperationServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.OnScreenFinished();
        }
    }
    # pragma warning restore 1591
}
