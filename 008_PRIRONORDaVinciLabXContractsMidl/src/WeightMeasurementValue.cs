namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Describes WeightMeasurementValue.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class WeightMeasurementValue : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue Value { get; set; }

        /// <summary>
        /// Gets or sets Precision.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int32 Precision { get; set; }

        /// <summary>
        /// Gets or sets Resolution.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDecimal Resolution { get; set; }

        #region IEquatable<WeightMeasurementValue> functions

        /// <summary>
        /// Compares if the object equals to another object.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns>True if it equals, otherwise false.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            WeightMeasurementValue typedObject = obj as WeightMeasurementValue;
            if (typedObject == null)
            {
                return false;
            }

            // Reference Optimization.
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(typedObject);
        }

        /// <summary>
        /// Compares if the object equals to another object.
        /// </summary>
        /// <param name="typedObject">The object to be compared.</param>
        /// <returns>True if it equals, otherwise false.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(WeightMeasurementValue typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Value, typedObject.Value))
            {
                return false;
            }

            if (this.Precision != typedObject.Precision)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Resolution, typedObject.Resolution))
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Returns the hash code for the object.
        /// </summary>
        /// <returns>Int32.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Int32 GetHashCode()
        {
            unchecked
            {
                Int32 hash = 17;
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Value);
                hash = hash * 23 + this.Precision.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Resolution);
                return hash;
            }
        }

        /// <summary>
        /// Gets the HierarchyId.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// GetObjectData.
        /// </summary>
        /// <param name="writer">SerializerWriter.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write((ICustomSerializable)this.Value);
            writer.Write(this.Precision);
            writer.Write((ICustomSerializable)this.Resolution);
        }

        /// <summary>
        /// SetObjectData.
        /// </summary>
        /// <param name="reader">SerializerReader.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Value = reader.Read<MassValue>();
            this.Precision = reader.ReadInt32();
            this.Resolution = reader.Read<RpcDecimal>();
        }
    }
}
