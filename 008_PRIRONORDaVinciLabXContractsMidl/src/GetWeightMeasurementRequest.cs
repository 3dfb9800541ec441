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
    /// Requests a new weight measurement for a single piece.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class GetWeightMeasurementRequest : ICustomSerializable
    {
        /// <summary>
        /// Gets a value indicating whether a new weight should be measured, or if it is acceptable to use a weight that1) is
        /// currently available in the instrument or 2) has already been made available by automatically sampled
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool Immediate
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as GetWeightMeasurementRequest;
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
        protected bool Equals(GetWeightMeasurementRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.Immediate != typedObject.Immediate)
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + this.Immediate.GetHashCode();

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
            writer.Write(this.Immediate);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.Immediate = reader.ReadBool();
        }
    }
}
