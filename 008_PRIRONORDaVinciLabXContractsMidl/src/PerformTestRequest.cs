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
    /// Request to perform a test.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PerformTestRequest : ICustomSerializable
    {
        /// <summary>
        /// Flag if internally stored test definition should be used. In a case true, no test definition neded.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool UseStoredTestDefinition
        {
            get;
            set;
        }

        /// <summary>
        /// Unique identifier of the test
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RpcGuid Id
        {
            get;
            set;
        }

        /// <summary>
        /// Test definition used for the test. Can be null when UseStoredTestDefinition is true.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestDefinition TestDefinition
        {
            get;
            set;
        }

        /// <summary>
        /// What triggered the test.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public TestTrigger Trigger
        {
            get;
            set;
        }
        
        /// <summary>
        /// Name of user, who triggered the test.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string UserName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Flag indicating whether to show the result message when the test result is created.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool ShowResultMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Ids of the test weights to use for the test.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public string[] TestWeightIds
        {
            get;
            set;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            var typedObject = obj as PerformTestRequest;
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
        protected bool Equals(PerformTestRequest typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }

            if (this.UseStoredTestDefinition != typedObject.UseStoredTestDefinition)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.Id, typedObject.Id))
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.TestDefinition, typedObject.TestDefinition))
            {
                return false;
            }

            if (this.Trigger != typedObject.Trigger)
            {
                return false;
            }

            if (!EqualsHelper.Equals(this.UserName, typedObject.UserName))
            {
                return false;
            }

            if (this.ShowResultMessage != typedObject.ShowResultMessage)
            {
                return false;
            }

            if (!EqualsHelper.Equals<string>(this.TestWeightIds, typedObject.TestWeightIds))
            {
                return false;
            }

            return true;
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hash = 17;

            hash = (hash * 23) + this.UseStoredTestDefinition.GetHashCode();
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.Id);
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.TestDefinition);
            hash = (hash * 23) + this.Trigger.GetHashCode();
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.UserName);
            hash = (hash * 23) + this.ShowResultMessage.GetHashCode();
            hash = (hash * 23) + HashCodeHelper.GetHashCode(this.TestWeightIds);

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
            writer.Write(this.UseStoredTestDefinition);
            writer.Write(this.Id);
            writer.Write(this.TestDefinition);
            writer.Write(this.Trigger);
            writer.Write(this.UserName, 1024);
            writer.Write(this.ShowResultMessage);
            writer.Write(this.TestWeightIds, 1024, 100);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public virtual void SetObjectData(SerializerReader reader)
        {
            this.UseStoredTestDefinition = reader.ReadBool();
            this.Id = reader.Read<RpcGuid>();
            this.TestDefinition = reader.Read<TestDefinition>();
            this.Trigger = reader.ReadEnum<TestTrigger>();
            this.UserName = reader.ReadString();
            this.ShowResultMessage = reader.ReadBool();
            this.TestWeightIds = reader.ReadArrayString();
        }
    }
}
