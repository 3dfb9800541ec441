namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Collections;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Common;
    using PRIRONOR.Spectra.MtRpc.Contracts.TypeHandling;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
     /// Answer to GetWeightMeasurement; contains corresponding data.
     /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class GetWeightMeasurementAnswer : ICustomSerializable
    {
        /// <summary>
         /// The weight measurement.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightMeasurement Measurement
        {
            get;
            set;
        }

        /// <summary>
         /// The result of the weighing process.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeighingResult Result
        {
            get;
            set;
        }

        /// <summary>
         /// The amount of pieces on the balance. If counting was not enabled this number is always 1.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int NumberOfPieces
        {
            get;
            set;
        }

        /// <summary>
         /// The weight of a single piece. In case of a weighing based on one piece the same weight as in Measurement is
         /// returnd. Otherwise this is the result of a division of the measured weight / NumberOfPieces.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue ReferenceWeight
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as GetWeightMeasurementAnswer;
            if (typedObject == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return this.Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetWeightMeasurementAnswer typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Measurement, typedObject.Measurement))
            {
                return false;
            }

            if (this.Result != typedObject.Result)
            {
                return false;
            }

            if (this.NumberOfPieces != typedObject.NumberOfPieces)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.ReferenceWeight, typedObject.ReferenceWeight))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.Measurement);
            hash = (hash * 23) + this.Result.GetHashCode();
            hash = (hash * 23) + this.NumberOfPieces.GetHashCode();
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.ReferenceWeight);

            return hash;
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
            writer.Write(this.Measurement);
            writer.Write(this.Result);
            writer.Write(this.NumberOfPieces);
            writer.Write(this.ReferenceWeight);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Measurement = reader.Read<WeightMeasurement>();
            this.Result = reader.ReadEnum<WeighingResult>();
            this.NumberOfPieces = reader.ReadInt32();
            this.ReferenceWeight = reader.Read<MassValue>();
        }
    }
}
