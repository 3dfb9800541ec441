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
     /// Answer to DoTare; contains corresponding data.
     /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DoTareAnswer : ICustomSerializable
    {
        /// <summary>
         /// Result of the Weight->DoTare operation.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TaringResult Result
        {
            get;
            set;
        }

        /// <summary>
         /// Is the weight stable when the result is available.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcBool IsStable
        {
            get;
            set;
        }

        /// <summary>
         /// The last weight measurement.
         /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightMeasurement Measurement
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as DoTareAnswer;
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
        protected bool Equals(DoTareAnswer typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Result != typedObject.Result)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.IsStable, typedObject.IsStable))
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Measurement, typedObject.Measurement))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + this.Result.GetHashCode();
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.IsStable);
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.Measurement);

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
            writer.Write(this.Result);
            writer.Write(this.IsStable);
            writer.Write(this.Measurement);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Result = reader.ReadEnum<TaringResult>();
            this.IsStable = reader.Read<RpcBool>();
            this.Measurement = reader.Read<WeightMeasurement>();
        }
    }
}
