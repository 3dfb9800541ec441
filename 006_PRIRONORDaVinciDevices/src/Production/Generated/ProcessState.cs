using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Production.Generated
{
    /// <summary>
    /// Process state value.
    /// </summary>
    public class ProcessState: ICustomSerializable
    {
        /// <summary>Test Index</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 Index { get; set; }

        /// <summary>Process identifier</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 ProcessId { get; set; }

        /// <summary>Number of times that the assay ran test and verification</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 NoOfRuns { get; set; }

        /// <summary>Number of verifications that were run without passing</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 NoOfVerifications { get; set; }

        /// <summary>Current process status</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 Status { get; set; }

        /// <summary>Quality codes are used to qualify measurements.  Use ProductionQualityCode to retrieve a detailed description.</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt32 QualityCode { get; set; }

        /// <summary>This assay has been saved to the tmp weighing unit (ni-blanket)</summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public Int16 SaveTmp { get; set; }

        #region Object Equality
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>bool Value</returns>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(Object obj)
        {
            ProcessState typedObject = obj as ProcessState;
            if (typedObject == null)
            {
                return false;
            }
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(typedObject);
        }

        /// <summary>
        /// Determines whether the specified typed object is equal to the current object.
        /// </summary>
        /// <param name="typedObject">The typed object to compare with the current object.</param>
        /// <returns>bool Value</returns>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(ProcessState typedObject)
        {
            if (typedObject == null)
            {
                return false;
            }
            if (this.Index != typedObject.Index)
            {
                return false;
            }
            if (this.ProcessId != typedObject.ProcessId)
            {
                return false;
            }
            if (this.NoOfRuns != typedObject.NoOfRuns)
            {
                return false;
            }
            if (this.NoOfVerifications != typedObject.NoOfVerifications)
            {
                return false;
            }
            if (this.Status != typedObject.Status)
            {
                return false;
            }
            if (this.QualityCode != typedObject.QualityCode)
            {
                return false;
            }
            if (this.SaveTmp != typedObject.SaveTmp)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>int Value</returns>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = 17;
                hashCode = hashCode * 23 + this.Index.GetHashCode();
                hashCode = hashCode * 23 + this.ProcessId.GetHashCode();
                hashCode = hashCode * 23 + this.NoOfRuns.GetHashCode();
                hashCode = hashCode * 23 + this.NoOfVerifications.GetHashCode();
                hashCode = hashCode * 23 + this.Status.GetHashCode();
                hashCode = hashCode * 23 + this.QualityCode.GetHashCode();
                hashCode = hashCode * 23 + this.SaveTmp.GetHashCode();
                return hashCode;
            }
        }

        #endregion

        #region ICustomSerializable Implementation

		/// <summary>
		/// Represents the type of the target instance.
		/// </summary>
		/// <value>A 8-bit unsigned integer.</value>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns the object state.
		/// </summary>
		/// <param name="writer">Serializer writer instance.</param>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(this.Index);
			writer.Write(this.ProcessId);
			writer.Write(this.NoOfRuns);
			writer.Write(this.NoOfVerifications);
			writer.Write(this.Status);
			writer.Write(this.QualityCode);
			writer.Write(this.SaveTmp);
		}

		/// <summary>
		/// Returns the object state.
		/// </summary>
		/// <param name="reader">Serializer reader instance.</param>
		[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.Index = reader.ReadInt16();
			this.ProcessId = reader.ReadInt16();
			this.NoOfRuns = reader.ReadInt16();
			this.NoOfVerifications = reader.ReadInt16();
			this.Status = reader.ReadInt16();
			this.QualityCode = reader.ReadUInt32();
			this.SaveTmp = reader.ReadInt16();
		}

        #endregion
    }
}
