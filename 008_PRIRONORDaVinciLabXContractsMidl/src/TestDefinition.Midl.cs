/*
 * Defines three serializable value records: TestDefinition, which holds one TestSchedule and an
 * array of TestPointSpecification, and those two nested types. Each class pairs value-based Equals
 * and GetHashCode over all its properties with an ICustomSerializable implementation. In that
 * implementation GetObjectData writes every property in a fixed order and SetObjectData reads them
 * back in the same order. TestDefinition hands its TestPoints array and TestSchedule object to the
 * writer and reader, so the nested records travel inside the parent's stream. Adding, removing or
 * reordering a property means changing Equals, GetHashCode, GetObjectData and SetObjectData of
 * that class together.
 */
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Client;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.MtRpc.Server;
using System;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    #region TestDefinition
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public partial class TestDefinition: ICustomSerializable
    {
        #region MIDL Properties
        /// <summary>
        /// TestType is the first value written and read, and the first one compared. It is an enum,
        /// so Equals uses != and SetObjectData uses ReadEnum.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestType TestType { get; set; }
        /// <summary>
        /// Name is the only string in this class. Equals compares it through EqualsHelper rather
        /// than ==. GetObjectData passes 1024 as an extra argument with it, while SetObjectData
        /// reads it with a plain ReadString.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string Name { get; set; }
        /// <summary>
        /// Id and VersionId are separate RpcGuid values and both feed Equals and GetHashCode. Two
        /// definitions with the same Id but different VersionId are therefore not equal.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcGuid Id { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcGuid VersionId { get; set; }
        /// <summary>
        /// The seven bool flags from IsLocked through BlockBalanceOnError are each compared,
        /// hashed, written and read on their own, in declaration order. Each is read back by a bare
        /// ReadBool, so swapping two of them in only one of GetObjectData or SetObjectData would
        /// silently exchange their values.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsLocked { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsGwpRelevant { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsEnabled { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ShowPreparationInstructions { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool IsAutomaticStripPrintEnabled { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ShowInstructionsOnError { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool BlockBalanceOnError { get; set; }
        /// <summary>
        /// AllowedRetriesUntilBlock is a plain Int32 with no range check in this class. Zero,
        /// negative or very large values are stored, compared and serialized unchanged.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int AllowedRetriesUntilBlock { get; set; }
        /// <summary>
        /// CalculationReference is read with ReadEnum and compared with !=, so equality is on the
        /// enum value.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public CalculationReference Reference { get; set; }
        /// <summary>
        /// Equals and GetHashCode delegate to EqualsHelper and HashCodeHelper for this array. How
        /// two null or two empty arrays compare is decided there. It is written with an extra
        /// argument of 10 and read back with ReadArray&lt;TestPointSpecification&gt;.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestPointSpecification[] TestPoints { get; set; }
        /// <summary>
        /// Repetitions follows TestPoints in the stream, so it can only be read once the whole
        /// array has been consumed.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int Repetitions { get; set; }
        /// <summary>
        /// The nested schedule is compared through EqualsHelper and hashed through HashCodeHelper.
        /// It is written last and read last through the generic Read&lt;TestSchedule&gt;.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestSchedule TestSchedule { get; set; }
        #endregion
        #region MIDL Normal Methods
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // The as cast yields null for a null argument or for any object that is neither
            // TestDefinition nor derived from it. Both cases return false before the reference
            // check.
            var typedObject = obj as TestDefinition;
            if(typedObject == null) { return false; }
            // The same-instance shortcut comes after the null test, so x.Equals(x) returns true
            // without comparing any property.
            if(Object.ReferenceEquals(this, obj)) { return true; }
            // The typed overload compares only the properties declared in this class and does not
            // check the runtime type. A derived instance whose base properties match is therefore
            // reported equal.
            return Equals(typedObject);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="typedObject">The TestDefinition object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(TestDefinition typedObject)
        {
            // This null guard covers direct calls from derived classes, since the object overload
            // has already filtered null.
            if(typedObject == null) { return false; }
            // Checks run in declaration order and stop at the first mismatch. Enums, bools and
            // ints use != directly, while the string, RpcGuid values, array and nested schedule go
            // through EqualsHelper.
            if(TestType != typedObject.TestType) { return false; }
            if(!EqualsHelper.Equals(Name, typedObject.Name)) { return false; }
            if(!EqualsHelper.Equals(Id, typedObject.Id)) { return false; }
            if(!EqualsHelper.Equals(VersionId, typedObject.VersionId)) { return false; }
            if(IsLocked != typedObject.IsLocked) { return false; }
            if(IsGwpRelevant != typedObject.IsGwpRelevant) { return false; }
            if(IsEnabled != typedObject.IsEnabled) { return false; }
            if(ShowPreparationInstructions != typedObject.ShowPreparationInstructions) { return false; }
            if(IsAutomaticStripPrintEnabled != typedObject.IsAutomaticStripPrintEnabled) { return false; }
            if(ShowInstructionsOnError != typedObject.ShowInstructionsOnError) { return false; }
            if(BlockBalanceOnError != typedObject.BlockBalanceOnError) { return false; }
            if(AllowedRetriesUntilBlock != typedObject.AllowedRetriesUntilBlock) { return false; }
            if(Reference != typedObject.Reference) { return false; }
            if(!EqualsHelper.Equals(TestPoints, typedObject.TestPoints)) { return false; }
            if(Repetitions != typedObject.Repetitions) { return false; }
            if(!EqualsHelper.Equals(TestSchedule, typedObject.TestSchedule)) { return false; }
            // Reaching this line means all sixteen properties matched.
            return true;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply-and-add wrap around on Int32 overflow instead
            // of throwing, even in a build with overflow checking on.
            unchecked
            {
                // The seed 17 is multiplied by 23 before each property's hash is added. After the
                // first step the value is 391 plus TestType's hash, and every later property
                // multiplies the running value by 23 again, so property order changes the result.
                var hashCode = 17;
                hashCode = hashCode * 23 + TestType.GetHashCode();
                // The same sixteen properties used by Equals are mixed in here, in the same order.
                // Reference-typed and RpcGuid members go through HashCodeHelper, and value types
                // call GetHashCode directly.
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(Name);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(Id);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(VersionId);
                // Boolean.GetHashCode gives 1 for true and 0 for false. Eleven steps follow this
                // one, so flipping IsLocked alone shifts the final hash by 23 to the 11th power,
                // wrapped to 32 bits. Every property has a public setter, so changing one after
                // the object is used as a hash key changes its hash.
                hashCode = hashCode * 23 + IsLocked.GetHashCode();
                hashCode = hashCode * 23 + IsGwpRelevant.GetHashCode();
                hashCode = hashCode * 23 + IsEnabled.GetHashCode();
                hashCode = hashCode * 23 + ShowPreparationInstructions.GetHashCode();
                hashCode = hashCode * 23 + IsAutomaticStripPrintEnabled.GetHashCode();
                hashCode = hashCode * 23 + ShowInstructionsOnError.GetHashCode();
                hashCode = hashCode * 23 + BlockBalanceOnError.GetHashCode();
                // Int32.GetHashCode returns the value itself. For example,
                // AllowedRetriesUntilBlock of 3 adds exactly 3 at this step before the next
                // multiply.
                hashCode = hashCode * 23 + AllowedRetriesUntilBlock.GetHashCode();
                hashCode = hashCode * 23 + Reference.GetHashCode();
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(TestPoints);
                hashCode = hashCode * 23 + Repetitions.GetHashCode();
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(TestSchedule);
                return hashCode;
            }
        }

        #endregion
        #region ICustomSerializable
        /// <summary>
        ///  The hierarchy id for the object. This should always be 0 for the base object, 1 for the first level child class, 2 for the next level child class, and so on.
        /// </summary>
        /// <value>The hierarchy id.</value>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }
        /// <summary>
        /// Gets the object's data.
        /// </summary>
        /// <param name="writer"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            // This write sequence is the record layout. SetObjectData reads the same sixteen
            // values with matching calls in exactly this order, and no call carries a property
            // name, so values are matched only by position.
            writer.Write(TestType);
            // The 1024 is passed only on the write side; the matching ReadString call takes no
            // such argument.
            writer.Write(Name, 1024);
            writer.Write(Id);
            writer.Write(VersionId);
            writer.Write(IsLocked);
            writer.Write(IsGwpRelevant);
            writer.Write(IsEnabled);
            writer.Write(ShowPreparationInstructions);
            writer.Write(IsAutomaticStripPrintEnabled);
            writer.Write(ShowInstructionsOnError);
            writer.Write(BlockBalanceOnError);
            writer.Write(AllowedRetriesUntilBlock);
            writer.Write(Reference);
            // TestPoints is passed with 10 as an extra argument. Each element is a
            // TestPointSpecification, whose own GetObjectData layout has to match its
            // SetObjectData for ReadArray to rebuild it.
            writer.Write(TestPoints, 10);
            writer.Write(Repetitions);
            // The schedule is written last; SetObjectData reads it last with Read<TestSchedule>.
            writer.Write(TestSchedule);
        }
        /// <summary>
        /// Sets the object's data from a byte array.
        /// </summary>
        /// <param name="reader"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            // Every property is overwritten from the reader in the order GetObjectData wrote them.
            // If a read throws partway, the properties assigned before it keep their new values.
            TestType = reader.ReadEnum<TestType>();
            // ReadString takes no length argument, unlike the write side.
            Name = reader.ReadString();
            Id = reader.Read<RpcGuid>();
            VersionId = reader.Read<RpcGuid>();
            IsLocked = reader.ReadBool();
            IsGwpRelevant = reader.ReadBool();
            IsEnabled = reader.ReadBool();
            ShowPreparationInstructions = reader.ReadBool();
            IsAutomaticStripPrintEnabled = reader.ReadBool();
            ShowInstructionsOnError = reader.ReadBool();
            BlockBalanceOnError = reader.ReadBool();
            AllowedRetriesUntilBlock = reader.ReadInt32();
            Reference = reader.ReadEnum<CalculationReference>();
            // ReadArray<TestPointSpecification> rebuilds the array that GetObjectData wrote with
            // the extra argument of 10.
            TestPoints = reader.ReadArray<TestPointSpecification>();
            Repetitions = reader.ReadInt32();
            // This generic Read<TestSchedule> is the counterpart of writer.Write(TestSchedule) and
            // consumes the last part of the record.
            TestSchedule = reader.Read<TestSchedule>();
        }
        #endregion
    }
    #endregion
    
    #region TestPointSpecification
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public partial class TestPointSpecification: ICustomSerializable
    {
        #region MIDL Properties
        /// <summary>
        /// The four MassValue properties are compared through EqualsHelper, hashed through
        /// HashCodeHelper and read with the generic Read&lt;MassValue&gt;.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue NominalWeight { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public WeightClass WeightClass { get; set; }
        /// <summary>
        /// Nothing in this class ties WarningLimit, ControlLimit, MinimumTare and NominalWeight to
        /// each other. Each is stored, compared and serialized independently, so any combination of
        /// values is accepted.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue WarningLimit { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue ControlLimit { get; set; }
        /// <summary>
        /// TareText is the only string here. It is written with an extra argument of 1024 and read
        /// with a plain ReadString.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string TareText { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public MassValue MinimumTare { get; set; }
        #endregion
        #region MIDL Normal Methods
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // Null or unrelated types return false and the same instance returns true. Otherwise
            // the typed overload compares the six properties declared here and ignores the runtime
            // type.
            var typedObject = obj as TestPointSpecification;
            if(typedObject == null) { return false; }
            if(Object.ReferenceEquals(this, obj)) { return true; }
            return Equals(typedObject);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="typedObject">The TestPointSpecification object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(TestPointSpecification typedObject)
        {
            if(typedObject == null) { return false; }
            // There are six checks in declaration order, stopping at the first difference. Only
            // WeightClass, an enum, uses != instead of EqualsHelper.
            if(!EqualsHelper.Equals(NominalWeight, typedObject.NominalWeight)) { return false; }
            if(WeightClass != typedObject.WeightClass) { return false; }
            if(!EqualsHelper.Equals(WarningLimit, typedObject.WarningLimit)) { return false; }
            if(!EqualsHelper.Equals(ControlLimit, typedObject.ControlLimit)) { return false; }
            if(!EqualsHelper.Equals(TareText, typedObject.TareText)) { return false; }
            if(!EqualsHelper.Equals(MinimumTare, typedObject.MinimumTare)) { return false; }
            return true;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                // The first step gives 391 plus NominalWeight's hash from HashCodeHelper. The
                // running value is then multiplied by 23 five more times, once per remaining
                // property, wrapping on overflow.
                var hashCode = 17;
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(NominalWeight);
                // WeightClass contributes its enum hash directly rather than through
                // HashCodeHelper.
                hashCode = hashCode * 23 + WeightClass.GetHashCode();
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(WarningLimit);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(ControlLimit);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(TareText);
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(MinimumTare);
                return hashCode;
            }
        }

        #endregion
        #region ICustomSerializable
        /// <summary>
        ///  The hierarchy id for the object. This should always be 0 for the base object, 1 for the first level child class, 2 for the next level child class, and so on.
        /// </summary>
        /// <value>The hierarchy id.</value>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }
        /// <summary>
        /// Gets the object's data.
        /// </summary>
        /// <param name="writer"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            // These six writes form the element layout used when TestDefinition writes its
            // TestPoints array. SetObjectData below must keep the same order and call types.
            writer.Write(NominalWeight);
            writer.Write(WeightClass);
            writer.Write(WarningLimit);
            writer.Write(ControlLimit);
            // The 1024 is passed only here; the matching ReadString takes no argument.
            writer.Write(TareText, 1024);
            writer.Write(MinimumTare);
        }
        /// <summary>
        /// Sets the object's data from a byte array.
        /// </summary>
        /// <param name="reader"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            // Reads mirror GetObjectData call for call. An extra or missing read here would shift
            // every later value in this element and in the rest of the TestDefinition record.
            NominalWeight = reader.Read<MassValue>();
            WeightClass = reader.ReadEnum<WeightClass>();
            WarningLimit = reader.Read<MassValue>();
            ControlLimit = reader.Read<MassValue>();
            TareText = reader.ReadString();
            MinimumTare = reader.Read<MassValue>();
        }
        #endregion
    }
    #endregion
    
    #region TestSchedule
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public partial class TestSchedule: ICustomSerializable
    {
        #region MIDL Properties
        /// <summary>
        /// TestScheduleType is an enum read with ReadEnum and compared with !=.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestScheduleType TestScheduleType { get; set; }
        /// <summary>
        /// StartTime is the only member compared through EqualsHelper and hashed through
        /// HashCodeHelper. It is read with the generic Read&lt;RpcDateTime&gt;.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcDateTime StartTime { get; set; }
        /// <summary>
        /// Both notification values are plain Int32 with no range check in this class. Zero or
        /// negative values serialize and compare like any other.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int NotificationHoursBeforeTest { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int NotificationRepetitionIntervalHours { get; set; }
        /// <summary>
        /// There are seven independent weekday flags, and nothing here requires any of them to be
        /// set. Each is compared, hashed and serialized on its own, in Monday-to-Sunday order.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnMonday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnTuesday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnWednesday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnThursday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnFriday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnSaturday { get; set; }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ExecuteOnSunday { get; set; }
        /// <summary>
        /// OccurrenceOfWeekday is a plain Int32 with no range check in this class. It is the last
        /// value in equality, hashing and the record layout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public int OccurrenceOfWeekday { get; set; }
        #endregion
        #region MIDL Normal Methods
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            // This follows the same pattern as the other Equals(object) overloads. The typed
            // overload compares the twelve properties declared here without checking the runtime
            // type.
            var typedObject = obj as TestSchedule;
            if(typedObject == null) { return false; }
            if(Object.ReferenceEquals(this, obj)) { return true; }
            return Equals(typedObject);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="typedObject">The TestSchedule object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(TestSchedule typedObject)
        {
            if(typedObject == null) { return false; }
            // Eleven of the twelve checks use != on enums, ints and bools; only StartTime goes
            // through EqualsHelper.
            if(TestScheduleType != typedObject.TestScheduleType) { return false; }
            if(!EqualsHelper.Equals(StartTime, typedObject.StartTime)) { return false; }
            if(NotificationHoursBeforeTest != typedObject.NotificationHoursBeforeTest) { return false; }
            if(NotificationRepetitionIntervalHours != typedObject.NotificationRepetitionIntervalHours) { return false; }
            if(ExecuteOnMonday != typedObject.ExecuteOnMonday) { return false; }
            if(ExecuteOnTuesday != typedObject.ExecuteOnTuesday) { return false; }
            if(ExecuteOnWednesday != typedObject.ExecuteOnWednesday) { return false; }
            if(ExecuteOnThursday != typedObject.ExecuteOnThursday) { return false; }
            if(ExecuteOnFriday != typedObject.ExecuteOnFriday) { return false; }
            if(ExecuteOnSaturday != typedObject.ExecuteOnSaturday) { return false; }
            if(ExecuteOnSunday != typedObject.ExecuteOnSunday) { return false; }
            if(OccurrenceOfWeekday != typedObject.OccurrenceOfWeekday) { return false; }
            return true;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer hash code.
        /// </returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on Int32 overflow instead of throwing.
            unchecked
            {
                var hashCode = 17;
                hashCode = hashCode * 23 + TestScheduleType.GetHashCode();
                hashCode = hashCode * 23 + HashCodeHelper.GetHashCode(StartTime);
                hashCode = hashCode * 23 + NotificationHoursBeforeTest.GetHashCode();
                hashCode = hashCode * 23 + NotificationRepetitionIntervalHours.GetHashCode();
                // A true ExecuteOnMonday adds 1 here, and seven steps follow. That 1 ends up
                // multiplied by 23 to the 7th power, which is 3404825447 and wraps to -890141849
                // as an Int32.
                hashCode = hashCode * 23 + ExecuteOnMonday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnTuesday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnWednesday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnThursday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnFriday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnSaturday.GetHashCode();
                hashCode = hashCode * 23 + ExecuteOnSunday.GetHashCode();
                // Int32 hashes to itself, so an OccurrenceOfWeekday of 2 adds exactly 2 as the
                // final step.
                hashCode = hashCode * 23 + OccurrenceOfWeekday.GetHashCode();
                return hashCode;
            }
        }

        #endregion
        #region ICustomSerializable
        /// <summary>
        ///  The hierarchy id for the object. This should always be 0 for the base object, 1 for the first level child class, 2 for the next level child class, and so on.
        /// </summary>
        /// <value>The hierarchy id.</value>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual byte HierarchyId { get { return 0; } }
        /// <summary>
        /// Gets the object's data.
        /// </summary>
        /// <param name="writer"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void GetObjectData(SerializerWriter writer)
        {
            // Twelve values are written in declaration order with no property names. SetObjectData
            // reads them back by position with a matching ReadEnum, Read, ReadInt32 or ReadBool
            // call for each.
            writer.Write(TestScheduleType);
            writer.Write(StartTime);
            writer.Write(NotificationHoursBeforeTest);
            writer.Write(NotificationRepetitionIntervalHours);
            writer.Write(ExecuteOnMonday);
            writer.Write(ExecuteOnTuesday);
            writer.Write(ExecuteOnWednesday);
            writer.Write(ExecuteOnThursday);
            writer.Write(ExecuteOnFriday);
            writer.Write(ExecuteOnSaturday);
            writer.Write(ExecuteOnSunday);
            writer.Write(OccurrenceOfWeekday);
        }
        /// <summary>
        /// Sets the object's data from a byte array.
        /// </summary>
        /// <param name="reader"></param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            // Reads must mirror GetObjectData call for call, because a TestSchedule record ends a
            // TestDefinition record. A mismatch here misreads the schedule and leaves the reader
            // at the wrong place in the stream.
            TestScheduleType = reader.ReadEnum<TestScheduleType>();
            StartTime = reader.Read<RpcDateTime>();
            NotificationHoursBeforeTest = reader.ReadInt32();
            NotificationRepetitionIntervalHours = reader.ReadInt32();
            ExecuteOnMonday = reader.ReadBool();
            ExecuteOnTuesday = reader.ReadBool();
            ExecuteOnWednesday = reader.ReadBool();
            ExecuteOnThursday = reader.ReadBool();
            ExecuteOnFriday = reader.ReadBool();
            ExecuteOnSaturday = reader.ReadBool();
            ExecuteOnSunday = reader.ReadBool();
            // The last read of a TestSchedule record is also the last value read for an enclosing
            // TestDefinition.
            OccurrenceOfWeekday = reader.ReadInt32();
        }
        #endregion
    }
    #endregion    
}
