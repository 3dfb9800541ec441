using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Contracts = PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// This file contains the generated ReadTestDefinitionsReply class.
	/// </summary>
	public class ReadTestDefinitionsReply : ICustomSerializable
    {
		#region Properties

		/// <summary>
		/// Gets or sets the test definitions.
		/// </summary>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public TestDefinition[] TestDefinitions { get; set; }

		#endregion Properties

		#region General implementation

		/// <summary>
		/// Compares for equality with an object of the same type.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns>True, if the two objects are equal, false otherwise.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			ReadTestDefinitionsReply typedObject = obj as ReadTestDefinitionsReply;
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

		/// <summary>
		/// Compares for equality with an object of the same type.
		/// </summary>
		/// <param name="typedObject">The typed object to compare with this instance.</param>
		/// <returns>True, if the two objects are equal, false otherwise.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(ReadTestDefinitionsReply typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals<TestDefinition>((IEnumerable<TestDefinition>)this.TestDefinitions, (IEnumerable<TestDefinition>)typedObject.TestDefinitions))
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures.</returns>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			unchecked // Overflow is fine, just wrap
			{
				int hash = 17;
				hash = hash * 23 + HashCodeHelper.GetHashCode(this.TestDefinitions);
				return hash;
			}
		}

		#endregion General implementation

		#region ICustomSerializable implementation

		/// <summary>
		/// Returns an unsigned byte that can be used as fourth byte in
		/// serialized object data. This byte is reserved for Spectra
		/// infrastructure to communicate hierarchical dependencies between
		/// types. Overriding this method in hand written code is not
		/// supported and might destabilize the product.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Inserts the members of this instance into the byte stream.
		/// </summary>
		/// <param name="writer">The writer instance.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when writer is null.</exception>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(this.TestDefinitions, 100);
		}
		
		/// <summary>
		/// Reads all members of this instance from the byte stream.
		/// </summary>
		/// <param name="reader">The reader instance.</param>
		/// <exception cref="System.ArgumentNullException">Thrown when reader is null.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown when reader has gone out of bounds.</exception>
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			this.TestDefinitions = reader.ReadArray<TestDefinition>();
		}

		#endregion ICustomSerializable implementation
	}
}
