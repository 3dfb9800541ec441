/*
 * Holds the result of a single test step: its id, type, inclinometer state, result state, the
 * weight measurement and two deviations. GetObjectData writes the seven properties in declaration
 * order and SetObjectData reads them back in that order, while Equals and GetHashCode walk the
 * same seven. Instances are carried inside TestResult's TestStepResults array, so they are
 * serialized, compared and hashed as part of that message. Adding or reordering a property means
 * editing all four methods together.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// Enum properties are compared with != and hashed directly; the id, the measurement and the
    /// two deviations go through EqualsHelper and HashCodeHelper.
    /// </summary>
    public class TestStepResult : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TestStepId { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TestStepType TestStepType { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerState InclinometerState { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResultState TestStepResultState { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurement WeightMeasurement { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue DeviationFromTarget { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue DeviationFromCenter { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the as cast and returns false; a
            // derived instance passes and is compared on these seven properties only.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult;
            if (typedObject == null)
                return false;

            // Runs after the cast, so only a non-null object of this type can take this shortcut
            // to true.
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult typedObject)
        {
            if (typedObject == null)
                return false;
            // The string id is checked first and compared through EqualsHelper, the same helper
            // family used for its hash below.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<string>(this.TestStepId, typedObject.TestStepId))
                return false;
            if(this.TestStepType != typedObject.TestStepType)
                return false;
            if(this.InclinometerState != typedObject.InclinometerState)
                return false;
            if(this.TestStepResultState != typedObject.TestStepResultState)
                return false;
            // The measurement and both deviations are compared through EqualsHelper with their own
            // types as type arguments.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurement>(this.WeightMeasurement, typedObject.WeightMeasurement))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>(this.DeviationFromTarget, typedObject.DeviationFromTarget))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>(this.DeviationFromCenter, typedObject.DeviationFromCenter))
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // Each property is folded in as total * 23 + hash, in the same order Equals checks
            // them, starting from the seed 17.
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TestStepId);
            result = result * 23 + this.TestStepType.GetHashCode();
            result = result * 23 + this.InclinometerState.GetHashCode();
            result = result * 23 + this.TestStepResultState.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.WeightMeasurement);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DeviationFromTarget);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.DeviationFromCenter);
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
            // The id is written with an extra argument, 1024, that the matching ReadString call
            // does not take; the enums and value objects follow in declaration order.
            writer.Write(TestStepId, 1024);
            writer.Write(TestStepType);
            writer.Write(InclinometerState);
            writer.Write(TestStepResultState);
            writer.Write(WeightMeasurement);
            writer.Write(DeviationFromTarget);
            writer.Write(DeviationFromCenter);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
        {
            // Reads happen in exactly the order GetObjectData writes: string, three enums, then
            // three value objects.
            TestStepId = reader.ReadString();
            TestStepType = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.TestStepType>();
            InclinometerState = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerState>();
            TestStepResultState = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResultState>();
            WeightMeasurement = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.WeightMeasurement>();
            DeviationFromTarget = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            // Last read, matching the last write; the next bytes in the stream belong to whatever
            // the caller reads next, such as the following array element.
            DeviationFromCenter = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
        }
    }
}
