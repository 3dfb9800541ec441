#region Using Directives

using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

#endregion

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
    /// <summary>
    /// This is a simple data container type.
    /// </summary>
    public class ParamAlgorithmLiquid : ICustomSerializable
    {
        /// <summary>
        /// Represents the attribute InitialPeakLenth of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort InitialPeakLenth {get;set;}

        /// <summary>
        /// Represents the attribute Pwm of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort Pwm {get;set;}

        /// <summary>
        /// Represents the attribute MaxFrequency of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort MaxFrequency {get;set;}

        /// <summary>
        /// Represents the attribute ProportionalGain of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float ProportionalGain {get;set;}

        /// <summary>
        /// Represents the attribute DropWeight of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float DropWeight {get;set;}

        /// <summary>
        /// Represents the attribute MarginFactor of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float MarginFactor {get;set;}

        /// <summary>
        /// Represents the attribute CloseValveFactor of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float CloseValveFactor {get;set;}

        /// <summary>
        /// Represents the attribute StabilityFactor of the structure ParamAlgorithmLiquid.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public float StabilityFactor {get;set;}

        /// <summary>
        /// Determines whether this instance and a specified object, which must also be a <see cref="ParamAlgorithmLiquid"/> object,
        /// have the same value.
        /// </summary>
        /// <param name="obj">The object to be tested</param>
        /// <returns>True, if the values are the same</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var paramAlgorithmLiquid = obj as ParamAlgorithmLiquid;
            if(paramAlgorithmLiquid == null)
            {
                return false;
            }

            if(Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(paramAlgorithmLiquid);
        }

        /// <summary>
        /// Determines whether this instance and another specified ParamAlgorithmLiquid object have the same value.
        /// </summary>
        /// <param name="typedObject">The ParamAlgorithmLiquid object to compare to this instance.</param>
        /// <returns>True, if the values are the same</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ParamAlgorithmLiquid typedObject)
        {
            if(typedObject == null)
            {
                return false;
            }

            if(!this.InitialPeakLenth.Equals(typedObject.InitialPeakLenth))
            {
                return false;
            }
            if(!this.Pwm.Equals(typedObject.Pwm))
            {
                return false;
            }
            if(!this.MaxFrequency.Equals(typedObject.MaxFrequency))
            {
                return false;
            }
            if(this.ProportionalGain != typedObject.ProportionalGain)
            {
                return false;
            }
            if(this.DropWeight != typedObject.DropWeight)
            {
                return false;
            }
            if(this.MarginFactor != typedObject.MarginFactor)
            {
                return false;
            }
            if(this.CloseValveFactor != typedObject.CloseValveFactor)
            {
                return false;
            }
            if(this.StabilityFactor != typedObject.StabilityFactor)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + this.InitialPeakLenth.GetHashCode();
            hash = hash * 23 + this.Pwm.GetHashCode();
            hash = hash * 23 + this.MaxFrequency.GetHashCode();
            hash = hash * 23 + this.ProportionalGain.GetHashCode();
            hash = hash * 23 + this.DropWeight.GetHashCode();
            hash = hash * 23 + this.MarginFactor.GetHashCode();
            hash = hash * 23 + this.CloseValveFactor.GetHashCode();
            hash = hash * 23 + this.StabilityFactor.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Gets the hierarchy id of this serializable object. This value must be unique within the
        /// inheritance hierarchie. In the case that no subclasses exist, this method should return 0.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the object data which should be serialized to a byte array
        /// </summary>
        /// <param name="writer">The writer to use</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.InitialPeakLenth);
            writer.Write(this.Pwm);
            writer.Write(this.MaxFrequency);
            writer.Write(this.ProportionalGain);
            writer.Write(this.DropWeight);
            writer.Write(this.MarginFactor);
            writer.Write(this.CloseValveFactor);
            writer.Write(this.StabilityFactor);
        }

        /// <summary>
        /// Sets the object data which was deserialized with a reader
        /// </summary>
        /// <param name="reader">The reader to use</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.InitialPeakLenth = reader.ReadUInt16();
            this.Pwm = reader.ReadUInt16();
            this.MaxFrequency = reader.ReadUInt16();
            this.ProportionalGain = reader.ReadFloat32();
            this.DropWeight = reader.ReadFloat32();
            this.MarginFactor = reader.ReadFloat32();
            this.CloseValveFactor = reader.ReadFloat32();
            this.StabilityFactor = reader.ReadFloat32();
        }
    }
}
