/*
 * Holds the reply to a tare query: the tare type, the tare value and a timestamp. The three
 * properties travel in a fixed order through GetObjectData and SetObjectData, and the same three
 * drive Equals and GetHashCode. Adding or reordering a property therefore means changing all four
 * methods together. The enum is compared with != and hashed directly, while the two object-valued
 * properties go through EqualsHelper and HashCodeHelper.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class GetTareReply : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TareType TareType { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurementValue TareValue { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime TareTimestamp { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the as cast and returns false
            // before any field is looked at.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.GetTareReply;
            if (typedObject == null)
                return false;

            // Reached only after the cast succeeds; the same reference is equal without comparing
            // fields.
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.GetTareReply typedObject)
        {
            if (typedObject == null)
                return false;
            if(this.TareType != typedObject.TareType)
                return false;
            // Comparison stops at the first mismatch, in order: type, then value, then timestamp.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurementValue>(this.TareValue, typedObject.TareValue))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>(this.TareTimestamp, typedObject.TareTimestamp))
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // Each step multiplies the running total by 23 before adding the next property's hash,
            // so swapping the hashes of two properties changes the result.
            result = result * 23 + this.TareType.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TareValue);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TareTimestamp);
            return result;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId
        {
            get { return 0; }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
        {
            // Write order here fixes the layout of the message: enum, then measurement value, then
            // timestamp.
            writer.Write(TareType);
            writer.Write(TareValue);
            writer.Write(TareTimestamp);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Reads must follow the write order above; reading the properties in another order
            // would assign the bytes to the wrong fields.
            TareType = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.TareType>();
            TareValue = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurementValue>();
            TareTimestamp = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
        }
    }
}
