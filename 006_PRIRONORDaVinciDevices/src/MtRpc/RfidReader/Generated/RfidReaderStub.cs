using System;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

//// ReSharper disable once CheckNamespace
//// This file cannot be moved to another folder according to regular C# folder structure
//// rules because of C++ compatibility requirements where files are included with relative paths, AND
//// this file cannot have its namespace changed because of MtRpc namespace considerations.  As such,
//// it will have to live with namespaces and folders not corresponding.
namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RfidReaderStub : StubBase<IRfidReaderServer>, IRfidReaderStub
    {
        ///<summary>
        /// Constant specifying the interface version.
        ///</summary>
        public const byte RfidReaderInterfaceVersion = 0;
        public const int RfidReaderMtu = 160;
        /// <summary>
        /// Identifier of the interface type.
        /// </summary>
        public const short RfidReaderInterfaceId = 23;

        private const byte GetNumberOfDriversProcedureIndex = 0;
        private const byte GetDriverInfoProcedureIndex = 1;
        private const byte ScanningStartProcedureIndex = 2;
        private const byte ScanningStopProcedureIndex = 3;
        private const byte TagReadDataProcedureIndex = 4;
        private const byte TagWriteDataProcedureIndex = 5;

        ///<summary>
        /// Creates a new instance.
        ///</summary>
        ///<param name="target">Object implementing the interface to offer.</param>
        public RfidReaderStub(IRfidReaderServer target)
            : base(RfidReaderInterfaceId, RfidReaderInterfaceVersion, target)
        { }

        ///<summary>
        /// Creates a new instance.
        ///</summary>
        ///<param name="target">Object implementing the interface to offer.</param>
        ///<param name="dispatcher">Dispatcher to bind to.</param>
        public RfidReaderStub(IRfidReaderServer target, IRpcDispatcher dispatcher)
            : base(RfidReaderInterfaceId, RfidReaderInterfaceVersion, target, dispatcher)
        { }

        ///<summary>
        /// Creates a new instance for unbound use.
        ///</summary>
        public RfidReaderStub()
            : base(RfidReaderInterfaceId, RfidReaderInterfaceVersion)
        { }

        /// <summary>
        /// Gets the RPC procedure to handler mapping.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<IRfidReaderServer>> RequestHandlerDefinitions
        {
            get
            {
                //// This is pure generated code, so no refactoring needed.
                return new[]
                {
                   new RequestHandlerDefinition<IRfidReaderServer>(GetNumberOfDriversProcedureIndex, true, 13, GetNumberOfDrivers),
                   new RequestHandlerDefinition<IRfidReaderServer>(GetDriverInfoProcedureIndex, true, 62, GetDriverInfo),
                   new RequestHandlerDefinition<IRfidReaderServer>(ScanningStartProcedureIndex, true, 16 + 1 + 4 + 0 + 0 + 0, ScanningStart),
                   new RequestHandlerDefinition<IRfidReaderServer>(ScanningStopProcedureIndex, true, 16 + 1 + 4 + 0 + 0 + 0, ScanningStop),
                   new RequestHandlerDefinition<IRfidReaderServer>(TagReadDataProcedureIndex, true, 32, TagReadData),
                   new RequestHandlerDefinition<IRfidReaderServer>(TagWriteDataProcedureIndex, true, RfidReaderMtu, TagWriteData),
                };
            }
        }

        private void GetNumberOfDrivers(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            byte retVal = target.GetNumberOfDrivers(header);

            var writer = new SerializerWriter(response);

            writer.Write(retVal);
        }

        private void GetDriverInfo(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            var reader = new SerializerReader(arguments);

            byte driver = reader.ReadUInt8();


            DriverInfo retVal = target.GetDriverInfo(header, driver);

            var writer = new SerializerWriter(response);

            writer.Write(retVal);
        }

        private void ScanningStart(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            var reader = new SerializerReader(arguments);

            byte[] driverDevice = reader.ReadArrayUInt8();


            target.ScanningStart(header, driverDevice);

        }

        private void ScanningStop(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            var reader = new SerializerReader(arguments);

            byte[] driverDevice = reader.ReadArrayUInt8();


            target.ScanningStop(header, driverDevice);

        }

        private void TagReadData(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            var reader = new SerializerReader(arguments);

            byte driver = reader.ReadUInt8();
            byte[] uid = reader.ReadArrayUInt8();
            UInt32 memoryOffset = reader.ReadUInt32();
            byte numberOfBytes = reader.ReadUInt8();


            UInt16 retVal = target.TagReadData(header, driver, uid, memoryOffset, numberOfBytes);

            var writer = new SerializerWriter(response);

            writer.Write(retVal);
        }

        private void TagWriteData(
              IRfidReaderServer target
            , IRpcRequestHeader header
            , Stream arguments
            , Stream response)
        {
            //// This is pure generated code, so no refactoring needed.
            var reader = new SerializerReader(arguments);

            byte driver = reader.ReadUInt8();
            byte[] uid = reader.ReadArrayUInt8();
            UInt32 memoryOffset = reader.ReadUInt32();
            byte[] tagData = reader.ReadArrayUInt8();


            UInt16 retVal = target.TagWriteData(header, driver, uid, memoryOffset, tagData);

            var writer = new SerializerWriter(response);

            writer.Write(retVal);
        }
    }

    /// <summary>
    /// Service exception class UnknownError 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RfidReaderUnknownErrorException : RpcException
    {
        /// <summary>
        /// Constant specifying the exception ID.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;
        /// <summary>
        /// Service exception class UnknownErrorException.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderUnknownErrorException()
            : base(Id, "Unknown error")
        { }
    }

    /// <summary>
    /// Service exception class InvalidParam 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RfidReaderInvalidParamException : RpcException
    {
        /// <summary>
        /// Constant specifying the exception ID.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;
        /// <summary>
        /// Service exception class InvalidParamException.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderInvalidParamException()
            : base(Id, "Invalid parameter")
        { }
    }

    /// <summary>
    /// Service exception class InvalidUid 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RfidReaderInvalidUidException : RpcException
    {
        /// <summary>
        /// Constant specifying the exception ID.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1026;
        /// <summary>
        /// Service exception class InvalidUidException.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderInvalidUidException()
            : base(Id, "Invalid UID")
        { }
    }

    /// <summary>
    /// Service exception class CommandInProgress 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RfidReaderCommandInProgressException : RpcException
    {
        /// <summary>
        /// Constant specifying the exception ID.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1027;
        /// <summary>
        /// Service exception class CommandInProgressException.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderCommandInProgressException()
            : base(Id, "Command in progress or suspended")
        { }
    }

    /// <summary>
    /// Service exception class NoTransponderAvailable 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RfidReaderNoTransponderAvailableException : RpcException
    {
        /// <summary>
        /// Constant specifying the exception ID.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1028;
        /// <summary>
        /// Service exception class NoTransponderAvailableException.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderNoTransponderAvailableException()
            : base(Id, "No transponder available")
        { }
    }
}
