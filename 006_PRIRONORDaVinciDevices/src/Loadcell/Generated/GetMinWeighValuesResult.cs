namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Wrapping object for result of method GetMinWeighValues
    /// </summary>
    public class GetMinWeighValuesResult : ICustomSerializable
    {
        /// <summary> Tare weighing values currently used per container type </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public float[] TareWeights { get; set; }

        /// <summary> Minimum weighing values currently used per container type </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public float[] MinWeights { get; set; }

        /// <summary> Minimum weighing value configuration by container type </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public MinWeighSettings Settings { get; set; }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            GetMinWeighValuesResult typedObject = obj as GetMinWeighValuesResult;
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

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        protected bool Equals(GetMinWeighValuesResult typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals<float>(this.TareWeights, typedObject.TareWeights))
            {
                return false;
            }

            if (!EqualsHelper.Equals<float>(this.MinWeights, typedObject.MinWeights))
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Settings, typedObject.Settings))
            {
                return false;
            }

            return true;
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode<float>(this.TareWeights);
                hash = hash * 23 + HashCodeHelper.GetHashCode<float>(this.MinWeights);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Settings);
                return hash;
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(this.TareWeights, 3);
            writer.Write(this.MinWeights, 3);
            writer.Write(this.Settings);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.TareWeights = reader.ReadArrayFloat32();
            this.MinWeights = reader.ReadArrayFloat32();
            this.Settings = reader.Read<MinWeighSettings>();
        }
    }
}
