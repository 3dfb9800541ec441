/*
 * Bundles a LogOnButton value, a username, password bytes and a window identifier into one
 * serializable value. GetObjectData writes the enum first, then the two strings and the byte
 * array, each with a number passed alongside. SetObjectData reads the four fields back in the same
 * order. Equals compares all four fields and GetHashCode folds in all four, so two notifications
 * are equal only when every field matches under != or EqualsHelper.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class LoginScreenNotification :PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LogOnButton Button { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Username { get; set; }
		
		
		/// <summary>
		/// Kept as raw bytes; SetObjectData fills it with ReadArrayUInt8 rather than a string read.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte[] EncryptedPassword { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string WindowId { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as LoginScreenNotification;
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
		protected bool Equals(LoginScreenNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (Button != typedObject.Button)
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(Username, typedObject.Username))
			{
				return false;
			}
			// The byte array goes through EqualsHelper rather than ==, because == on arrays
			// compares references only.
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(EncryptedPassword, typedObject.EncryptedPassword))
			{
				return false;
			}
			if (!global::PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(WindowId, typedObject.WindowId))
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			// Button is an enum, so its own GetHashCode is used. The reference-typed fields go
			// through HashCodeHelper instead of calling GetHashCode on them directly, which would
			// throw on null.
			hash = hash * 23 + Button.GetHashCode();
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(Username);
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(EncryptedPassword);
			hash = hash * 23 + global::PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(WindowId);
			return hash;
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get 
			{
			    return 0x00;

			}
			
		}

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{
			writer.Write(Button);
			writer.Write(Username, 1024);
			// The byte array is written with 255 and the strings with 1024. None of these numbers
			// is read back in SetObjectData.
			writer.Write(EncryptedPassword, 255);
			writer.Write(WindowId, 1024);
		}
		

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// The order must match GetObjectData exactly: enum, string, byte array, string.
			Button = reader.ReadEnum<LogOnButton>();
			Username = reader.ReadString();
			EncryptedPassword = reader.ReadArrayUInt8();
			WindowId = reader.ReadString();
		}
	}	
}
