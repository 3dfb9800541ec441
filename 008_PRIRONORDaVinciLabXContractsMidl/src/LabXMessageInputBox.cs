/*
 * Adds a single message string to LabXInputBox. Equality, hashing and serialization each call the
 * base first and then handle Message. The base data therefore always precedes Message on the wire,
 * and both directions keep that order.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class LabXMessageInputBox : LabXInputBox, PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable 
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Message { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as LabXMessageInputBox;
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
		protected bool Equals(LabXMessageInputBox typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (!base.Equals(typedObject))
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Message, typedObject.Message))
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + base.GetHashCode();
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Message);
			return hash;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get 
			{
				// Overrides the inherited value with 0xE.
				return 0xE;
			}            
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			base.GetObjectData(writer);
			// 1024 is passed along with Message on write; ReadString in SetObjectData takes no
			// such value.
			writer.Write(Message, 1024);
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// Base fields are read first because GetObjectData writes them first. Reversing either
			// side would misalign every later read.
			base.SetObjectData(reader);
			Message = reader.ReadString();
		}
	}
}
