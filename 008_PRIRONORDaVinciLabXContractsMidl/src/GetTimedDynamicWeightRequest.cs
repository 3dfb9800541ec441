/*
 * Carries a single integer, MeasureDurationInSeconds, as an RPC message. The serializer writes it
 * through GetObjectData and rebuilds it through SetObjectData, and Equals and GetHashCode both
 * rest on that one value, so two requests asking for the same duration are interchangeable as
 * keys.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class GetTimedDynamicWeightRequest : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int MeasureDurationInSeconds { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the as cast and returns false; a
            // derived instance passes and is compared on this field only.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.GetTimedDynamicWeightRequest;
            if (typedObject == null)
                return false;

            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.GetTimedDynamicWeightRequest typedObject)
        {
            if (typedObject == null)
                return false;
            if(this.MeasureDurationInSeconds != typedObject.MeasureDurationInSeconds)
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // An int hashes to its own value, so a duration of 10 gives 17 * 23 + 10 = 401.
            result = result * 23 + this.MeasureDurationInSeconds.GetHashCode();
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
            // The value is written with no name or tag; the reader identifies it only by position.
            writer.Write(MeasureDurationInSeconds);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Must read the same Int32 at the same position GetObjectData wrote it; any added
            // field has to be mirrored in both methods.
            MeasureDurationInSeconds = reader.ReadInt32();
        }
    }
}
