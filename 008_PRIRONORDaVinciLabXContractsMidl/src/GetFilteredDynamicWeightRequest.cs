/*
 * Carries one integer, TimeoutInSeconds, as a message that the RPC serializer writes through
 * GetObjectData and rebuilds through SetObjectData. Equals and GetHashCode both use only that
 * value, so two requests with the same timeout compare equal and hash alike.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class GetFilteredDynamicWeightRequest : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int TimeoutInSeconds { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast yields null both for a null argument and for an object of an unrelated
            // type, so both cases return false here; an instance of a derived class passes the
            // cast and is compared on this class's field alone.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.GetFilteredDynamicWeightRequest;
            if (typedObject == null)
                return false;

            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.GetFilteredDynamicWeightRequest typedObject)
        {
            if (typedObject == null)
                return false;
            if(this.TimeoutInSeconds != typedObject.TimeoutInSeconds)
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // Seed 17, multiplier 23: an int hashes to its own value, so a timeout of 5 gives 17 *
            // 23 + 5 = 396.
            result = result * 23 + this.TimeoutInSeconds.GetHashCode();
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
            // Writes the single field with no name or tag, so the byte stream is defined purely by
            // position.
            writer.Write(TimeoutInSeconds);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Reads back the one Int32 that GetObjectData wrote; if a field is added, it must be
            // read here at the same position it is written above.
            TimeoutInSeconds = reader.ReadInt32();
        }
    }
}
