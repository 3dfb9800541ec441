/*
 * Describes a request to run an adjustment: what triggered it, the user name, how results are
 * reported, whether the as-found test is skipped, and an adjustment id. GetObjectData writes the
 * five properties in declaration order and SetObjectData reads them back in that same order.
 * Equals and GetHashCode walk the same five properties, so adding or reordering a property means
 * editing all four methods. Enums and the bool are compared with !=, while the string and the id
 * go through EqualsHelper and HashCodeHelper.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class PerformAdjustmentRequest : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentTrigger Trigger { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UserName { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.ResultMessageMode ResultMessageMode { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool SuppressAsFoundTest { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid AdjustmentId { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast returns null for a null argument or an unrelated type, which gives
            // false; a derived instance passes the cast and is compared on these five properties
            // only.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.PerformAdjustmentRequest;
            if (typedObject == null)
                return false;

            // Only reached after the cast succeeds; the same reference is equal without any field
            // comparison.
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.PerformAdjustmentRequest typedObject)
        {
            if (typedObject == null)
                return false;
            if(this.Trigger != typedObject.Trigger)
                return false;
            // UserName is compared through EqualsHelper rather than !=, and its hash comes from
            // HashCodeHelper below, so the two methods treat the string the same way.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<string>(this.UserName, typedObject.UserName))
                return false;
            if(this.ResultMessageMode != typedObject.ResultMessageMode)
                return false;
            if(this.SuppressAsFoundTest != typedObject.SuppressAsFoundTest)
                return false;
            // Last check in the chain; any earlier mismatch has already returned false.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid>(this.AdjustmentId, typedObject.AdjustmentId))
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            result = result * 23 + this.Trigger.GetHashCode();
            // Each property is folded in as total * 23 + hash, in the same order the properties
            // are compared in Equals.
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.UserName);
            result = result * 23 + this.ResultMessageMode.GetHashCode();
            result = result * 23 + this.SuppressAsFoundTest.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.AdjustmentId);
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
            writer.Write(Trigger);
            // The string write takes an extra argument, 1024, that the matching ReadString in
            // SetObjectData does not take.
            writer.Write(UserName, 1024);
            writer.Write(ResultMessageMode);
            writer.Write(SuppressAsFoundTest);
            writer.Write(AdjustmentId);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Reads follow exactly the write order above: enum, string, enum, bool, id; a mismatch
            // in order or type would misread every later property.
            Trigger = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentTrigger>();
            UserName = reader.ReadString();
            ResultMessageMode = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ResultMessageMode>();
            SuppressAsFoundTest = reader.ReadBool();
            AdjustmentId = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid>();
        }
    }
}
