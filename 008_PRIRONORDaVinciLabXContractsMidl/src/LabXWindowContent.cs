/*
 * Serves as the root of the window-content family. It holds one bool so that it has something to
 * serialize, compare and hash, and it exposes virtual HierarchyId, GetObjectData and SetObjectData
 * for subclasses to extend. Subclasses such as LabXGrid call these base members first, which puts
 * this bool at the start of their serialized form.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	///   LabX window content base type. Concrete window content must be derived from this type.
	/// </summary>
	public class LabXWindowContent :PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool EmptyBaseClassDummyField { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as LabXWindowContent;
			if (typedObject == null)
			{
				return false;
			}
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}
			return Equals(typedObject);
		}
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(LabXWindowContent typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (EmptyBaseClassDummyField != typedObject.EmptyBaseClassDummyField)
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + EmptyBaseClassDummyField.GetHashCode();
			return hash;
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get 
			{
			    // 0x00 is the value for the base type; LabXGrid overrides it with 0x01.
			    return 0x00;

			}
			
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(EmptyBaseClassDummyField);
		}
		

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// Reads the single bool that GetObjectData writes. Subclasses that call this first
			// depend on it consuming exactly that one value before they read their own fields.
			EmptyBaseClassDummyField = reader.ReadBool();
		}
	}	
}
