/*
 * Carries the outcome of one test run as an RPC message: overall state, tolerance profile,
 * trigger, inclinometer state, temperature, start and end times, a confirmation flag, the per-step
 * results, deviation figures and head data. GetObjectData writes the thirteen properties in
 * declaration order, and SetObjectData reads them back in that order. Equals and GetHashCode walk
 * the same thirteen properties, so a new property must be added to all four methods at the same
 * position. Enum and bool properties use != and their own GetHashCode; every other property,
 * including the TestStepResult array, goes through EqualsHelper and HashCodeHelper.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    /// <summary>
    /// TestStepResult elements in TestStepResults are compared, hashed and serialized through their
    /// own members, so changes to that class change how this one behaves too.
    /// </summary>
    public class TestResult : global::PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TestResultState ResultState { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid ToleranceProfileId { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TestTrigger Trigger { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerState InclinometerStateAtStart { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal Temperature { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime TestStartTime { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime TestEndTime { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool WerePreparationInstructionsConfirmed { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult[] TestStepResults { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue StandardDeviation { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MassValue MaxDeviationFromCenter { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.EccentricityTestPosition MaxDeviationTestPosition { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PRIRONOR.DaVinci.LabXContracts.Midl.MinWeighTestHeadData TestHeadData { get; set; }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the cast and yields false; a
            // derived instance passes and is compared on the properties listed here only.
            var typedObject = obj as PRIRONOR.DaVinci.LabXContracts.Midl.TestResult;
            if (typedObject == null)
                return false;

            // Checked after the cast, so only a non-null object of this type can take the
            // shortcut.
            if (global::System.Object.ReferenceEquals(this, obj))
                return true;

            return this.Equals(typedObject);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(PRIRONOR.DaVinci.LabXContracts.Midl.TestResult typedObject)
        {
            if (typedObject == null)
                return false;
            // Properties are compared one by one in declaration order, returning false at the
            // first difference.
            if(this.ResultState != typedObject.ResultState)
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid>(this.ToleranceProfileId, typedObject.ToleranceProfileId))
                return false;
            if(this.Trigger != typedObject.Trigger)
                return false;
            if(this.InclinometerStateAtStart != typedObject.InclinometerStateAtStart)
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>(this.Temperature, typedObject.Temperature))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>(this.TestStartTime, typedObject.TestStartTime))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>(this.TestEndTime, typedObject.TestEndTime))
                return false;
            if(this.WerePreparationInstructionsConfirmed != typedObject.WerePreparationInstructionsConfirmed)
                return false;
            // The array is passed to the generic EqualsHelper overload with TestStepResult as the
            // type argument, matching the HashCodeHelper overload used for it in GetHashCode.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult>(this.TestStepResults, typedObject.TestStepResults))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>(this.StandardDeviation, typedObject.StandardDeviation))
                return false;
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>(this.MaxDeviationFromCenter, typedObject.MaxDeviationFromCenter))
                return false;
            if(this.MaxDeviationTestPosition != typedObject.MaxDeviationTestPosition)
                return false;
            // Last comparison; reaching the return below means all thirteen properties matched.
            if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.MinWeighTestHeadData>(this.TestHeadData, typedObject.TestHeadData))
                return false;
            return true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int result = 17;
            // Each of the thirteen properties is folded in as total * 23 + hash, in the same order
            // Equals compares them; with all hashes at 0 the result is still the product of 17 and
            // repeated factors of 23.
            result = result * 23 + this.ResultState.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.ToleranceProfileId);
            result = result * 23 + this.Trigger.GetHashCode();
            result = result * 23 + this.InclinometerStateAtStart.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Temperature);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TestStartTime);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TestEndTime);
            result = result * 23 + this.WerePreparationInstructionsConfirmed.GetHashCode();
            // Uses the generic HashCodeHelper overload for the array, paired with the EqualsHelper
            // overload in Equals so that equal results hash alike.
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult>(this.TestStepResults);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.StandardDeviation);
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.MaxDeviationFromCenter);
            result = result * 23 + this.MaxDeviationTestPosition.GetHashCode();
            result = result * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.TestHeadData);
            return result;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId {
            get { return 0; }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer) {
            // Write order below is the wire layout; SetObjectData relies on it position by
            // position.
            writer.Write(ResultState);
            writer.Write(ToleranceProfileId);
            writer.Write(Trigger);
            writer.Write(InclinometerStateAtStart);
            writer.Write(Temperature);
            writer.Write(TestStartTime);
            writer.Write(TestEndTime);
            writer.Write(WerePreparationInstructionsConfirmed);
            // The array write takes an extra argument, 100, that the matching ReadArray call does
            // not take.
            writer.Write(TestStepResults, 100);
            writer.Write(StandardDeviation);
            writer.Write(MaxDeviationFromCenter);
            writer.Write(MaxDeviationTestPosition);
            writer.Write(TestHeadData);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
            // Each read mirrors the write at the same position in GetObjectData, with the same
            // type: ReadEnum for enums, ReadBool for the flag, ReadArray for the steps and Read
            // for the rest.
            ResultState = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.TestResultState>();
            ToleranceProfileId = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcGuid>();
            Trigger = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.TestTrigger>();
            InclinometerStateAtStart = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerState>();
            Temperature = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
            TestStartTime = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            TestEndTime = reader.Read<global::PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTime>();
            WerePreparationInstructionsConfirmed = reader.ReadBool();
            // Reads the array written by the two-argument Write above; each element is rebuilt
            // through TestStepResult's own SetObjectData order.
            TestStepResults = reader.ReadArray<PRIRONOR.DaVinci.LabXContracts.Midl.TestStepResult>();
            StandardDeviation = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            MaxDeviationFromCenter = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MassValue>();
            MaxDeviationTestPosition = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.EccentricityTestPosition>();
            // Last read, matching the last write; nothing else is read from the stream for this
            // object.
            TestHeadData = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.MinWeighTestHeadData>();
        }
    }
}
