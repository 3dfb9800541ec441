/*
 * Carries one flag, TestStartedSuccessfully, as an RPC notification. GetObjectData writes the flag
 * and SetObjectData reads it back. Equals and GetHashCode depend on that flag alone, so an
 * instance can only be one of two distinct values as far as equality is concerned.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    public class OnPerformTestNotification : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool TestStartedSuccessfully { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the cast and yields false before
            // the flag is checked.
            var typedObject = obj as OnPerformTestNotification;
            if (typedObject == null)
                return false;

            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(OnPerformTestNotification typedObject)
        {
            if (typedObject == null)
                return false;
            if (TestStartedSuccessfully != typedObject.TestStartedSuccessfully)
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // A bool hashes to 1 for true and 0 for false, so the result is 392 for true and 391
            // for false.
            result = result * 23 + TestStartedSuccessfully.GetHashCode();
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
            // Written as a bool with no name attached; SetObjectData must read a bool at the same
            // position.
            writer.Write(TestStartedSuccessfully);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Mirrors GetObjectData: exactly one bool is read, matching the one written.
            TestStartedSuccessfully = reader.ReadBool();
        }
    }
}
