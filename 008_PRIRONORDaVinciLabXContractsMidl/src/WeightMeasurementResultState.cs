namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Describes WeightMeasurementResultState.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class WeightMeasurementResultState : ICustomSerializable
    {
        /// <summary>
        /// Gets or sets State.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightState State { get; set; }

        /// <summary>
        /// Gets or sets IsMeasurementLegalForTradeApproved.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean IsMeasurementLegalForTradeApproved { get; set; }

        /// <summary>
        /// Gets or sets IsMeasurementGwpApproved.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean IsMeasurementGwpApproved { get; set; }

        /// <summary>
        /// Gets or sets IsPreTare.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean IsPreTare { get; set; }

        /// <summary>
        /// Gets or sets OutOfLevel.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcBool OutOfLevel { get; set; }

        /// <summary>
        /// Gets or sets Stable.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Boolean Stable { get; set; }

        /// <summary>
        /// Gets or sets Temperature.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDecimal Temperature { get; set; }

        /// <summary>
        /// Gets or sets GwpNokReasons.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GwpNokReason[] GwpNokReasons { get; set; }

        #region IEquatable<WeightMeasurementResultState> functions

        /// <summary>
        /// Compares if the object equals to another object.
        /// </summary>
        /// <param name="obj">The object to be compared.</param>
        /// <returns>True if it equals, otherwise false.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override Boolean Equals(Object obj)
        {
            WeightMeasurementResultState typedObject = obj as WeightMeasurementResultState;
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
        protected bool Equals(WeightMeasurementResultState typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.State != typedObject.State)
            {
                return false;
            }

            if (this.IsMeasurementLegalForTradeApproved != typedObject.IsMeasurementLegalForTradeApproved)
            {
                return false;
            }

            if (this.IsMeasurementGwpApproved != typedObject.IsMeasurementGwpApproved)
            {
                return false;
            }

            if (this.IsPreTare != typedObject.IsPreTare)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.OutOfLevel, typedObject.OutOfLevel))
            {
                return false;
            }

            if (this.Stable != typedObject.Stable)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Temperature, typedObject.Temperature))
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.GwpNokReasons, typedObject.GwpNokReasons))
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
                hash = hash * 23 + this.State.GetHashCode();
                hash = hash * 23 + this.IsMeasurementLegalForTradeApproved.GetHashCode();
                hash = hash * 23 + this.IsMeasurementGwpApproved.GetHashCode();
                hash = hash * 23 + this.IsPreTare.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.OutOfLevel);
                hash = hash * 23 + this.Stable.GetHashCode();
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.Temperature);
                hash = hash * 23 + HashCodeHelper.GetHashCode(this.GwpNokReasons);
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
            writer.Write((Enum)this.State);
            writer.Write(this.IsMeasurementLegalForTradeApproved);
            writer.Write(this.IsMeasurementGwpApproved);
            writer.Write(this.IsPreTare);
            writer.Write((ICustomSerializable)this.OutOfLevel);
            writer.Write(this.Stable);
            writer.Write((ICustomSerializable)this.Temperature);
            writer.WriteEnums(this.GwpNokReasons, 0x32);
        }

        /// <summary>
        /// SetObjectData.
        /// </summary>
        /// <param name="reader">SerializerReader.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.State = reader.ReadEnum<WeightState>();
            this.IsMeasurementLegalForTradeApproved = reader.ReadBool();
            this.IsMeasurementGwpApproved = reader.ReadBool();
            this.IsPreTare = reader.ReadBool();
            this.OutOfLevel = reader.Read<RpcBool>();
            this.Stable = reader.ReadBool();
            this.Temperature = reader.Read<RpcDecimal>();
            this.GwpNokReasons = reader.ReadArrayEnum<GwpNokReason>();
        }
    }
}
