/****************************************************************
 Do not modify this file. 
 This file has been acquired by PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base, Version=4.1.177.4, Culture=neutral, PublicKeyToken=null
 Changes may cause incorrect behavior and will be lost if the code is regenerated.
 ***************************************************************/

// Disable generation of warnings from GeneratedCodeAttribute
#pragma warning disable 1591
#pragma warning disable 1587

using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    /// <summary>
    ///    <para>
    ///       Return type of method <see cref="IAlibiMemoryService.GetAlibiRecord"/>
    ///    </para>
    ///    <para>
    ///       Structure that contains various information from an alibi record.
    ///    </para>
    /// </summary>
    /// <example>
    ///    <para>
    ///       .NET Client Example:
    ///    </para>
    ///    <code>
    ///       IAlibiMemoryService alibiMemory; // initialized somewhere
    ///       AlibiRecord returnValue = alibiMemory.GetAlibiRecord(123U);
    ///    
    ///       returnValue.Id      // refers to &quot;Id&quot;
    ///       returnValue.Timestamp      // refers to &quot;Timestamp&quot;
    ///       returnValue.NetValue      // refers to &quot;NetValue&quot;
    ///       returnValue.TareValue      // refers to &quot;TareValue&quot;
    ///       returnValue.Unit      // refers to &quot;Unit&quot;
    ///       returnValue.TareStatus      // refers to &quot;TareStatus&quot;
    ///       returnValue.CrcValid      // refers to &quot;CrcValid&quot;
    ///    </code>
    /// </example>
    public class AlibiRecord: ICustomSerializable 
    {
        /// <summary>
        ///    <para>
        ///       Serialization index: 1
        ///    </para>
        ///    <para>
        ///       Record ID.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint Id { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 2
        ///    </para>
        ///    <para>
        ///       A sensor's timestamp with readable date and time and a raw timestamp that can be
        ///       used for difference calculation. See <see cref="SensorTimestamp"/> for more details.
        ///       &nbsp;The &quot;Timestamp&quot; member refers to &quot;... .Timestamp.DateTime&quot;, &quot;...
        ///       .Timestamp.Raw&quot; and &quot;... .Timestamp.Uncertainty&quot;.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp Timestamp { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 3
        ///    </para>
        ///    <para>
        ///       Net value, only available if <see cref="AlibiRecord.CrcValid"/> is true. Maximum length is 12.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string NetValue { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 4
        ///    </para>
        ///    <para>
        ///       Tare value, only available if <see cref="AlibiRecord.CrcValid"/> is true. Maximum length is 12.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TareValue { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 5
        ///    </para>
        ///    <para>
        ///       Weighing unit, only available if <see cref="AlibiRecord.CrcValid"/> is true.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightUnit Unit { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 6
        ///    </para>
        ///    <para>
        ///       Tare status, only available if <see cref="AlibiRecord.CrcValid"/> is true.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TareStatus TareStatus { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 7
        ///    </para>
        ///    <para>
        ///       This flag indicates that the stored CRC could not be verified. In that case the
        ///       weight and timestamp information may be corrupt and meaningless.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool CrcValid { get; set; }

        /// <summary>
        ///    <para>
        ///       Determines whether the specified object is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
           AlibiRecord typedObject = obj as AlibiRecord;
           if (typedObject == null)
           {
              return false;
           }

           if (ReferenceEquals(this, obj))
           {
              return true;
           }

           return Equals(typedObject);
        }
        
        /// <summary>
        ///    <para>
        ///       Determines whether the specified instance is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(AlibiRecord typedObject)
        {
           if (typedObject == null)
           {
              return false;
           }
           if (Id != typedObject.Id)
           {
              return false;
           }
           if (!EqualsHelper.Equals(Timestamp, typedObject.Timestamp))
           {
              return false;
           }
           if (!EqualsHelper.Equals<string>(NetValue, typedObject.NetValue))
           {
              return false;
           }
           if (!EqualsHelper.Equals<string>(TareValue, typedObject.TareValue))
           {
              return false;
           }
           if (Unit != typedObject.Unit)
           {
              return false;
           }
           if (TareStatus != typedObject.TareStatus)
           {
              return false;
           }
           if (CrcValid != typedObject.CrcValid)
           {
              return false;
           }
           return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
           int result = 17;
           result = (result * 23) + Id.GetHashCode();
           result = (result * 23) + HashCodeHelper.GetHashCode((object)Timestamp);
           result = (result * 23) + HashCodeHelper.GetHashCode<char>(NetValue);
           result = (result * 23) + HashCodeHelper.GetHashCode<char>(TareValue);
           result = (result * 23) + Unit.GetHashCode();
           result = (result * 23) + TareStatus.GetHashCode();
           result = (result * 23) + CrcValid.GetHashCode();
           return result;
        }

        /// <summary>
        ///    <para>
        ///       Returns the hierarchy Id of this class, which is 0.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;

        /// <summary>
        ///    <para>
        ///       Serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="writer">
        ///    <para>
        ///       A SerializerWriter instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Id);
            writer.Write(Timestamp);
            writer.Write(NetValue, 12);
            writer.Write(TareValue, 12);
            writer.Write(Unit);
            writer.Write(TareStatus);
            writer.Write(CrcValid);
        }

        /// <summary>
        ///    <para>
        ///       De-serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="reader">
        ///    <para>
        ///       A SerializerReader instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Id = reader.ReadUInt32();
            Timestamp = reader.Read<SensorTimestamp>();
            NetValue = reader.ReadString();
            TareValue = reader.ReadString();
            Unit = reader.ReadEnum<WeightUnit>();
            TareStatus = reader.ReadEnum<TareStatus>();
            CrcValid = reader.ReadBool();
        }
    }

    /// <summary>
    ///    <para>
    ///       Return type of <see cref="IAlibiMemoryService.GetNumberOfRecords"/>.
    ///    </para>
    /// </summary>
    public class RecordsInfo: ICustomSerializable 
    {
        /// <summary>
        ///    <para>
        ///       Serialization index: 1
        ///    </para>
        ///    <para>
        ///       Contains the number of messages that have been actually found in the alibi
        ///       memory. &nbsp;If nothing is found or if the alibi memory is erased, this parameter
        ///       will be 0, so then the following timestamps will be invalid (set to default
        ///       value 2000-01-01-00:00:00) and the timestamp uncertainty properties will be
        ///       zero as well.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint NumberOfRecords { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 2
        ///    </para>
        ///    <para>
        ///       An estimation of the remaining capacity of the alibi memory.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint EstimatedRemainingRecords { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 3
        ///    </para>
        ///    <para>
        ///       The latest timestamp found in the alibi memory. See <see cref="SensorTimestamp"/>
        ///       for more details.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp LatestRecordTimestamp { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 4
        ///    </para>
        ///    <para>
        ///       The oldest timestamp found in the alibi memory. See <see cref="SensorTimestamp"/>
        ///       for more details.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SensorTimestamp OldestRecordTimestamp { get; set; }

        /// <summary>
        ///    <para>
        ///       Determines whether the specified object is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
           RecordsInfo typedObject = obj as RecordsInfo;
           if (typedObject == null)
           {
              return false;
           }

           if (ReferenceEquals(this, obj))
           {
              return true;
           }

           return Equals(typedObject);
        }
        
        /// <summary>
        ///    <para>
        ///       Determines whether the specified instance is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(RecordsInfo typedObject)
        {
           if (typedObject == null)
           {
              return false;
           }
           if (NumberOfRecords != typedObject.NumberOfRecords)
           {
              return false;
           }
           if (EstimatedRemainingRecords != typedObject.EstimatedRemainingRecords)
           {
              return false;
           }
           if (!EqualsHelper.Equals(LatestRecordTimestamp, typedObject.LatestRecordTimestamp))
           {
              return false;
           }
           if (!EqualsHelper.Equals(OldestRecordTimestamp, typedObject.OldestRecordTimestamp))
           {
              return false;
           }
           return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
           int result = 17;
           result = (result * 23) + NumberOfRecords.GetHashCode();
           result = (result * 23) + EstimatedRemainingRecords.GetHashCode();
           result = (result * 23) + HashCodeHelper.GetHashCode((object)LatestRecordTimestamp);
           result = (result * 23) + HashCodeHelper.GetHashCode((object)OldestRecordTimestamp);
           return result;
        }

        /// <summary>
        ///    <para>
        ///       Returns the hierarchy Id of this class, which is 0.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;

        /// <summary>
        ///    <para>
        ///       Serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="writer">
        ///    <para>
        ///       A SerializerWriter instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(NumberOfRecords);
            writer.Write(EstimatedRemainingRecords);
            writer.Write(LatestRecordTimestamp);
            writer.Write(OldestRecordTimestamp);
        }

        /// <summary>
        ///    <para>
        ///       De-serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="reader">
        ///    <para>
        ///       A SerializerReader instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            NumberOfRecords = reader.ReadUInt32();
            EstimatedRemainingRecords = reader.ReadUInt32();
            LatestRecordTimestamp = reader.Read<SensorTimestamp>();
            OldestRecordTimestamp = reader.Read<SensorTimestamp>();
        }
    }

    /// <summary>
    ///    <para>
    ///       Return type of method <see cref="IAlibiMemoryService.GetNextAlibiRecord"/>
    ///    </para>
    ///    <para>
    ///       Result of alibi record calls.
    ///    </para>
    /// </summary>
    /// <example>
    ///    <para>
    ///       .NET Client Example:
    ///    </para>
    ///    <code>
    ///       IAlibiMemoryService alibiMemory; // initialized somewhere
    ///       AlibiRecordResult returnValue = alibiMemory.GetNextAlibiRecord();
    ///    
    ///       returnValue.AlibiRecord      // refers to &quot;AlibiRecord&quot;
    ///       returnValue.HasFurtherRecords      // refers to &quot;HasFurtherRecords&quot;
    ///       returnValue.IsAlibiRecordAvailable      // refers to &quot;IsAlibiRecordAvailable&quot;
    ///    </code>
    /// </example>
    public class AlibiRecordResult: ICustomSerializable 
    {
        /// <summary>
        ///    <para>
        ///       Serialization index: 1
        ///    </para>
        ///    <para>
        ///       The current alibi record or empty.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiRecord AlibiRecord { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 2
        ///    </para>
        ///    <para>
        ///       Indicates whether further alibi records exist or not.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool HasFurtherRecords { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 3
        ///    </para>
        ///    <para>
        ///       Is true if an alibi record is available in the interface.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsAlibiRecordAvailable { get; set; }

        /// <summary>
        ///    <para>
        ///       Determines whether the specified object is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
           AlibiRecordResult typedObject = obj as AlibiRecordResult;
           if (typedObject == null)
           {
              return false;
           }

           if (ReferenceEquals(this, obj))
           {
              return true;
           }

           return Equals(typedObject);
        }
        
        /// <summary>
        ///    <para>
        ///       Determines whether the specified instance is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(AlibiRecordResult typedObject)
        {
           if (typedObject == null)
           {
              return false;
           }
           if (!EqualsHelper.Equals(AlibiRecord, typedObject.AlibiRecord))
           {
              return false;
           }
           if (HasFurtherRecords != typedObject.HasFurtherRecords)
           {
              return false;
           }
           if (IsAlibiRecordAvailable != typedObject.IsAlibiRecordAvailable)
           {
              return false;
           }
           return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
           int result = 17;
           result = (result * 23) + HashCodeHelper.GetHashCode((object)AlibiRecord);
           result = (result * 23) + HasFurtherRecords.GetHashCode();
           result = (result * 23) + IsAlibiRecordAvailable.GetHashCode();
           return result;
        }

        /// <summary>
        ///    <para>
        ///       Returns the hierarchy Id of this class, which is 0.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;

        /// <summary>
        ///    <para>
        ///       Serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="writer">
        ///    <para>
        ///       A SerializerWriter instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(AlibiRecord);
            writer.Write(HasFurtherRecords);
            writer.Write(IsAlibiRecordAvailable);
        }

        /// <summary>
        ///    <para>
        ///       De-serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="reader">
        ///    <para>
        ///       A SerializerReader instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            AlibiRecord = reader.Read<AlibiRecord>();
            HasFurtherRecords = reader.ReadBool();
            IsAlibiRecordAvailable = reader.ReadBool();
        }
    }
    
    /// <summary xml:lang="en">
    ///    <para>
    ///       Operation cannot be executed in the current state
    ///    </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AlibiMemoryInvalidOperationException : RpcException
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryInvalidOperationException()
           : base(1024, "Operation cannot be executed in the current state")
        {
        }
    }

    /// <summary xml:lang="en">
    ///    <para>
    ///       Alibi memory read/write access not possible
    ///    </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AlibiMemoryGeneralFailureException : RpcException
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryGeneralFailureException()
           : base(1025, "Alibi memory read/write access not possible")
        {
        }
    }

    /// <summary xml:lang="en">
    ///    <para>
    ///       Operation refused as not allowed for LFT balances
    ///    </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AlibiMemoryOperationRefusedLftException : RpcException
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1026;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryOperationRefusedLftException()
           : base(1026, "Operation refused as not allowed for LFT balances")
        {
        }
    }

    /// <summary xml:lang="en">
    ///    <para>
    ///       Alibi memory is not active
    ///    </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AlibiMemoryAlibiMemoryNotActiveException : RpcException
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1027;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryAlibiMemoryNotActiveException()
           : base(1027, "Alibi memory is not active")
        {
        }
    }

    /// <summary xml:lang="en">
    ///    <para>
    ///       Operation refused due to a temporary condition
    ///    </para>
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class AlibiMemoryOperationRefusedException : RpcException
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1028;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryOperationRefusedException()
           : base(1028, "Operation refused due to a temporary condition")
        {
        }
    }

    /// <summary>
    ///    <para>
    ///       Return type of <see cref="IAlibiMemoryService.GetVersion"/>.
    ///    </para>
    /// </summary>
    public class GetAlibiMemoryVersionResult: ICustomSerializable 
    {
        /// <summary>
        ///    <para>
        ///       Serialization index: 1
        ///    </para>
        ///    <para>
        ///       Version of the alibi memory module. &nbsp;I.e. the major and minor version of
        ///       the service implementation. Maximum length is 12.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Version { get; set; }
        
        /// <summary>
        ///    <para>
        ///       Serialization index: 2
        ///    </para>
        ///    <para>
        ///       This member contains the most important error of the alibi memory module. For
        ///       this it cumulates multiple errors that occurred during the startup of the module.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiError LastError { get; set; }

        /// <summary>
        ///    <para>
        ///       Determines whether the specified object is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
           GetAlibiMemoryVersionResult typedObject = obj as GetAlibiMemoryVersionResult;
           if (typedObject == null)
           {
              return false;
           }

           if (ReferenceEquals(this, obj))
           {
              return true;
           }

           return Equals(typedObject);
        }
        
        /// <summary>
        ///    <para>
        ///       Determines whether the specified instance is equal to the current instance.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetAlibiMemoryVersionResult typedObject)
        {
           if (typedObject == null)
           {
              return false;
           }
           if (!EqualsHelper.Equals<string>(Version, typedObject.Version))
           {
              return false;
           }
           if (LastError != typedObject.LastError)
           {
              return false;
           }
           return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
           int result = 17;
           result = (result * 23) + HashCodeHelper.GetHashCode<char>(Version);
           result = (result * 23) + LastError.GetHashCode();
           return result;
        }

        /// <summary>
        ///    <para>
        ///       Returns the hierarchy Id of this class, which is 0.
        ///    </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId => 0;

        /// <summary>
        ///    <para>
        ///       Serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="writer">
        ///    <para>
        ///       A SerializerWriter instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Version, 12);
            writer.Write(LastError);
        }

        /// <summary>
        ///    <para>
        ///       De-serializes all properties.
        ///    </para>
        /// </summary>
        /// <param name="reader">
        ///    <para>
        ///       A SerializerReader instance. Will not be <c>null</c>.
        ///    </para>
        /// </param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Version = reader.ReadString();
            LastError = reader.ReadEnum<AlibiError>();
        }
    }
}
