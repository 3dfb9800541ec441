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
    /// Stub for the LabXManualOperationService service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXManualOperationServiceStub : StubBase<ILabXManualOperationServiceServer>, ILabXManualOperationServiceStub
    {
        #region Messages Sizes

        public const Int32 LabXManualOperationServiceMtu = 391429;
        #endregion Messages Sizes

        #region Interface Information

        /// <summary>
        /// Gets the interface ID.
        /// </summary>
        public const Int16 LabXManualOperationServiceInterfaceId = 13;

        /// <summary>
        /// Gets the API version ID.
        /// </summary>
        public const Byte LabXManualOperationServiceInterfaceVersion = 0;
        #endregion

        #region Methods and response handlers
        /// <summary>
        ///  Method index for Cancel.
        /// </summary>
        private const Byte CancelProcedureIndex = 0;
        /// <summary>
        ///  Method index for GetList.
        /// </summary>
        private const Byte GetListProcedureIndex = 1;
        /// <summary>
        ///  Method index for TryCancel.
        /// </summary>
        private const Byte TryCancelProcedureIndex = 2;
        #endregion Methods and response handlers

        /// <summary>
        /// Initializes an instance of the class with the given service target.
        /// </summary>
        /// <param name="target">Reference to service object.</param>
        public LabXManualOperationServiceStub(ILabXManualOperationServiceServer target)
            : base(LabXManualOperationServiceInterfaceId, LabXManualOperationServiceInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes an instance of the class with the given service target.
        /// </summary>
        /// <param name="target">Reference to service object.</param>
        /// <param name="dispatcher">RCP Dispatcher to process service requests.</param>
        public LabXManualOperationServiceStub(ILabXManualOperationServiceServer target, IRpcDispatcher dispatcher)
            : base(LabXManualOperationServiceInterfaceId, LabXManualOperationServiceInterfaceVersion, target, dispatcher)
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
        public LabXManualOperationServiceStub()
            : base(LabXManualOperationServiceInterfaceId, LabXManualOperationServiceInterfaceVersion)
        {
        }

        /// <summary>
        /// Gets a list of RPC handlers along with handler functions.
        /// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXManualOperationServiceServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXManualOperationServiceServer>[] { 
                new RequestHandlerDefinition<ILabXManualOperationServiceServer>(CancelProcedureIndex, true, LabXManualOperationServiceCallbackStub.LabXManualOperationServiceCallbackMtu, Cancel),                new RequestHandlerDefinition<ILabXManualOperationServiceServer>(GetListProcedureIndex, true, LabXManualOperationServiceMtu, GetList),                new RequestHandlerDefinition<ILabXManualOperationServiceServer>(TryCancelProcedureIndex, true, 13, TryCancel) };
            }
        }
        private void Cancel(ILabXManualOperationServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.Cancel();

        }
        private void GetList(ILabXManualOperationServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            GetListRequest parameters = reader.Read<GetListRequest>();

            GetListResponse returnValue = target.GetList(parameters);

            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(returnValue);

        }
        private void TryCancel(ILabXManualOperationServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            Boolean returnValue = target.TryCancel();

            SerializerWriter writer = new SerializerWriter(response);
            writer.Write(returnValue);

        }
    }

    /// <summary>
    /// RPC Request GetListRequest.
    /// </summary>
    public class GetListRequest : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets UserPermissions.
        /// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Permission[] UserPermissions { get; set; }
        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetListRequest typedObject = obj as GetListRequest;
            if (typedObject == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected Boolean Equals(GetListRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals(UserPermissions, typedObject.UserPermissions))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            int result = 17;
            result = result * 23 + HashCodeHelper.GetHashCode(UserPermissions);
            return result;
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.WriteEnums(UserPermissions, 127);
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            UserPermissions = reader.ReadArrayEnum<Permission>();
        }
    }
    /// <summary>
    /// RPC Response GetListResponse.
    /// </summary>
    public class GetListResponse : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets ManualOperations.
        /// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ManualOperationEntry[] ManualOperations { get; set; }
        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetListResponse typedObject = obj as GetListResponse;
            if (typedObject == null)
            {
                return false;
            }

            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected Boolean Equals(GetListResponse typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals(ManualOperations, typedObject.ManualOperations))
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            int result = 17;
            result = result * 23 + HashCodeHelper.GetHashCode(ManualOperations);
            return result;
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(ManualOperations, 127);
        }

        /// <inheritdoc/>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            ManualOperations = reader.ReadArray<ManualOperationEntry>();
        }
    }
    # pragma warning restore 1591
}
