namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer; 
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    public class DosingWeightSample : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte Counter{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightStatus WeightStatus{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float SpDosingWeight{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float SpDosingWeightNet{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RoundedWeight NetValue{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SpDosingStability{ get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SpWeightEquality{ get; set; }


        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as DosingWeightSample;

            if (typedObject == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(DosingWeightSample typedObject)
        {

            if (typedObject == null)
            {
                return false;
            }


            if (this.Counter != typedObject.Counter)
            {
                return false;
            }

            if (!this.WeightStatus.Equals(typedObject.WeightStatus))
            {
                return false;
            }

            if (this.SpDosingWeight != typedObject.SpDosingWeight)
            {
                return false;
            }

            if (this.SpDosingWeightNet != typedObject.SpDosingWeightNet)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.NetValue, typedObject.NetValue))
            {
                return false;
            }

            if (this.SpDosingStability != typedObject.SpDosingStability)
            {
                return false;
            }

            if (this.SpWeightEquality != typedObject.SpWeightEquality)
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hashCode = 17;

            hashCode = (hashCode * 23) + Counter.GetHashCode();
            hashCode = (hashCode * 23) + WeightStatus.GetHashCode();
            hashCode = (hashCode * 23) + SpDosingWeight.GetHashCode();
            hashCode = (hashCode * 23) + SpDosingWeightNet.GetHashCode();
            hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(NetValue);
            hashCode = (hashCode * 23) + SpDosingStability.GetHashCode();
            hashCode = (hashCode * 23) + SpWeightEquality.GetHashCode();

            return hashCode;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            
            writer.Write(this.Counter);
            writer.Write(this.WeightStatus);
            writer.Write(this.SpDosingWeight);
            writer.Write(this.SpDosingWeightNet);
            writer.Write(this.NetValue);
            writer.Write(this.SpDosingStability);
            writer.Write(this.SpWeightEquality);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            
            this.Counter = reader.ReadUInt8();
            this.WeightStatus = reader.ReadEnum<WeightStatus>();
            this.SpDosingWeight = reader.ReadFloat32();
            this.SpDosingWeightNet = reader.ReadFloat32();
            this.NetValue = reader.Read<RoundedWeight>();
            this.SpDosingStability = reader.ReadBool();
            this.SpWeightEquality = reader.ReadBool();
        }

    }
}
