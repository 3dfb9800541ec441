using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class TestWeightBase : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		#region Auto-Generated Code - Do not modify or delete
		#region Members

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid Id { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcGuid VersionId { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public String Name { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeightClass WeightClass { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public String UserDefinedId { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassValue NominalWeight { get; set; }

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public MassValue ActualWeight { get; set; }

		#endregion

		#region Equality Comparer

		/// <summary>
		/// Equals implementation
		/// </summary>
		/// <param name="obj">Object to Compare</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Boolean Equals(Object obj)
		{
			TestWeightBase typedObject = obj as TestWeightBase;
			if (typedObject == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			return Equals(typedObject);
		}

		/// <summary>
		/// Protected Equals method.
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected Boolean Equals(TestWeightBase typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Id, typedObject.Id))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(VersionId, typedObject.VersionId))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Name, typedObject.Name))
			{
				return false;
			}

			if (WeightClass != typedObject.WeightClass)
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(UserDefinedId, typedObject.UserDefinedId))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(NominalWeight, typedObject.NominalWeight))
			{
				return false;
			}

			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(ActualWeight, typedObject.ActualWeight))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Method to return Hashcode
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override Int32 GetHashCode()
		{
			Int32 hashCode = 17;
			unchecked
			{
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)Id);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)VersionId);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<Char>(Name);
				hashCode = (hashCode * 23) + WeightClass.GetHashCode();
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<Char>(UserDefinedId);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)NominalWeight);
				hashCode = (hashCode * 23) + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((Object)ActualWeight);
			}

			return hashCode;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Hierarchy Id
		/// </summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId { get { return 0; } }

		/// <summary>
		/// Get Object Data
		/// </summary>
		/// <param name="writer">Serialization Writer</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(Id);
			writer.Write(VersionId);
			writer.Write(Name, 1024);
			writer.Write(WeightClass);
			writer.Write(UserDefinedId, 1024);
			writer.Write(NominalWeight);
			writer.Write(ActualWeight);
		}

		/// <summary>
		/// Set Object Data
		/// </summary>
		/// <param name="reader">Deserialization Reader</param>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			Id = reader.Read<RpcGuid>();
			VersionId = reader.Read<RpcGuid>();
			Name = reader.ReadString();
			WeightClass = reader.ReadEnum<WeightClass>();
			UserDefinedId = reader.ReadString();
			NominalWeight = reader.Read<MassValue>();
			ActualWeight = reader.Read<MassValue>();
		}

		#endregion
		#endregion

		#region Custom Code
		// Override members here.
		#endregion
	}
}
