using System;
using System.CodeDom.Compiler;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    public class CurrentWeightSampleWithoutUnit : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string GrossWeight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string NetWeight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as CurrentWeightSampleWithoutUnit;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(CurrentWeightSampleWithoutUnit typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (!EqualsHelper.Equals(GrossWeight, typedObject.GrossWeight))
            {
                return false;
            }
            if (!EqualsHelper.Equals(NetWeight, typedObject.NetWeight))
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(GrossWeight);
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(NetWeight);
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(GrossWeight, 12);
            writer.Write(NetWeight, 12);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            GrossWeight = reader.ReadString();
            NetWeight = reader.ReadString();
        }
    }
    public class MainResult : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.WeightWithoutUnit WeightInGram { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample DisplayWeight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.NetWeightSample InfoWeight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.ResultProperties Properties { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as MainResult;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(MainResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (!EqualsHelper.Equals(WeightInGram, typedObject.WeightInGram))
            {
                return false;
            }
            if (!EqualsHelper.Equals(DisplayWeight, typedObject.DisplayWeight))
            {
                return false;
            }
            if (!EqualsHelper.Equals(InfoWeight, typedObject.InfoWeight))
            {
                return false;
            }
            if (!EqualsHelper.Equals(Properties, typedObject.Properties))
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(WeightInGram);
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(DisplayWeight);
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(InfoWeight);
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Properties);
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(WeightInGram);
            writer.Write(DisplayWeight);
            writer.Write(InfoWeight);
            writer.Write(Properties);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            WeightInGram = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.WeightWithoutUnit>();
            DisplayWeight = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample>();
            InfoWeight = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.NetWeightSample>();
            Properties = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.ResultProperties>();
        }
    }
    public class HostResult : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample HostWeight { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.ResultProperties Properties { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as HostResult;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(HostResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (!EqualsHelper.Equals(HostWeight, typedObject.HostWeight))
            {
                return false;
            }
            if (!EqualsHelper.Equals(Properties, typedObject.Properties))
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(HostWeight);
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Properties);
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(HostWeight);
            writer.Write(Properties);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            HostWeight = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample>();
            Properties = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.ResultProperties>();
        }
    }
    public class AdjustmentResult : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState State { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float AsFoundDeviation { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float AsLeftDeviation { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as AdjustmentResult;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(AdjustmentResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (State != typedObject.State)
            {
                return false;
            }
            if (AsFoundDeviation != typedObject.AsFoundDeviation)
            {
                return false;
            }
            if (AsLeftDeviation != typedObject.AsLeftDeviation)
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + State.GetHashCode();
            b = (b * 23) + AsFoundDeviation.GetHashCode();
            b = (b * 23) + AsLeftDeviation.GetHashCode();
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(State);
            writer.Write(AsFoundDeviation);
            writer.Write(AsLeftDeviation);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            State = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState>();
            AsFoundDeviation = reader.ReadFloat32();
            AsLeftDeviation = reader.ReadFloat32();
        }
    }
    public class IntervalWeighingSample : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint SampleIndex { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.NetWeightSample NetWeightSample { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SampleLost { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as IntervalWeighingSample;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(IntervalWeighingSample typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (SampleIndex != typedObject.SampleIndex)
            {
                return false;
            }
            if (!EqualsHelper.Equals(NetWeightSample, typedObject.NetWeightSample))
            {
                return false;
            }
            if (SampleLost != typedObject.SampleLost)
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + SampleIndex.GetHashCode();
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(NetWeightSample);
            b = (b * 23) + SampleLost.GetHashCode();
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(SampleIndex);
            writer.Write(NetWeightSample);
            writer.Write(SampleLost);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            SampleIndex = reader.ReadUInt32();
            NetWeightSample = reader.Read<PRIRONOR.DaVinci.Devices.Loadcell.Generated.NetWeightSample>();
            SampleLost = reader.ReadBool();
        }
    }
    public class SignalProcessingSample : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Value { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Stable { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightStatus Status { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as SignalProcessingSample;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(SignalProcessingSample typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (!EqualsHelper.Equals(Value, typedObject.Value))
            {
                return false;
            }
            if (Stable != typedObject.Stable)
            {
                return false;
            }
            if (Status != typedObject.Status)
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Value);
            b = (b * 23) + Stable.GetHashCode();
            b = (b * 23) + Status.GetHashCode();
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Value, 12);
            writer.Write(Stable);
            writer.Write(Status);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Value = reader.ReadString();
            Stable = reader.ReadBool();
            Status = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightStatus>();
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellUnknownErrorException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellUnknownErrorException() : base(1024, "Unknown error")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellInvalidParamException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellInvalidParamException() : base(1025, "Invalid parameter")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellOutOfUpperLimitException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1026;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellOutOfUpperLimitException() : base(1026, "Out of upper limit")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellOutOfLowerLimitException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1027;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellOutOfLowerLimitException() : base(1027, "Out of lower limit")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellUnitInvalidException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1028;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellUnitInvalidException() : base(1028, "Unit invalid")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellOperationRefusedException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1029;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellOperationRefusedException() : base(1029, "Operation refused")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellNotStoredException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1030;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellNotStoredException() : base(1030, "Not stored")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellOperationRefusedLftException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1031;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellOperationRefusedLftException() : base(1031, "Operation refused LFT")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellAlibiMemoryFailureException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1032;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellAlibiMemoryFailureException() : base(1032, "Alibi memory read/write access not possible")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellAlibiMemoryFullException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1033;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellAlibiMemoryFullException() : base(1033, "Alibi memory is full")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellInvalidOperationAlibiException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1034;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellInvalidOperationAlibiException() : base(1034, "Operation not possible in the current state of the alibi memory")
        {
        }
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LoadcellOperationRefusedAlibiException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1035;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LoadcellOperationRefusedAlibiException() : base(1035, "Operation refused as the alibi memory is currently busy")
        {
        }
    }
    public class GetInternalWeightPositionResult : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Count { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.Devices.Loadcell.Generated.InternalWeightPosition Position { get; set; }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var b = obj as GetInternalWeightPositionResult;
            if (b == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(b);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetInternalWeightPositionResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (Count != typedObject.Count)
            {
                return false;
            }
            if (Position != typedObject.Position)
            {
                return false;
            }
            return true;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var b = 17;
            b = (b * 23) + Count.GetHashCode();
            b = (b * 23) + Position.GetHashCode();
            return b;
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(Count);
            writer.Write(Position);
        }
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            Count = reader.ReadUInt8();
            Position = reader.ReadEnum<PRIRONOR.DaVinci.Devices.Loadcell.Generated.InternalWeightPosition>();
        }
    }
}
