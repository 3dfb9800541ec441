using System;
using System.CodeDom.Compiler;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    public class GetCurrentStatusResult : ICustomSerializable
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public OperatingState OperatingState { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AdjustmentState AdjustmentState { get; set; }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
	        var typedObject = obj as GetCurrentStatusResult;
            if(typedObject == null)
            {
                return false;
            }
            if(ReferenceEquals(this, obj))
            {
                return true;
            }
	        return Equals(typedObject);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(GetCurrentStatusResult typedObject)
        {
	        if(typedObject == null)
            {
                return false;
            }
            if(!OperatingState.Equals(typedObject.OperatingState))
            {
                return false;
            }
            if(!AdjustmentState.Equals(typedObject.AdjustmentState))
            {
                return false;
            }
            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            var hash = 17;
            hash = hash * 23 + OperatingState.GetHashCode();
            hash = hash * 23 + AdjustmentState.GetHashCode();
	        return hash;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get { return 0; }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            writer.Write(OperatingState);
            writer.Write(AdjustmentState);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            OperatingState = reader.ReadEnum<OperatingState>();
            AdjustmentState = reader.ReadEnum<AdjustmentState>();
        }
    }
}
