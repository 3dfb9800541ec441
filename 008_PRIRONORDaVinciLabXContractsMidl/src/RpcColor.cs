/*
 * Holds four byte channels named R, G, B and A and moves them through the serializer as four
 * single bytes in that order. Equality compares the channels one by one, and the hash combines
 * them with the same 17 and 23 scheme used by the other types here.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	public class RpcColor :PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte RValue { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte GValue { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte BValue { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte AValue { get; set; }
		
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as RpcColor;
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
		protected bool Equals(RpcColor typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (RValue != typedObject.RValue)
			{
				return false;
			}
			if (GValue != typedObject.GValue)
			{
				return false;
			}
			if (BValue != typedObject.BValue)
			{
				return false;
			}
			if (AValue != typedObject.AValue)
			{
				return false;
			}
			return true;
		}


		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			// Example: for R=1, G=2, B=3, A=4, a byte's hash is its own value, so the steps give
			// 17*23+1 = 392, 392*23+2 = 9018, 9018*23+3 = 207417 and 207417*23+4 = 4770595. Larger
			// values can exceed the int range and, in an unchecked context, wrap around.
			int hash = 17;
			hash = hash * 23 + RValue.GetHashCode();
			hash = hash * 23 + GValue.GetHashCode();
			hash = hash * 23 + BValue.GetHashCode();
			hash = hash * 23 + AValue.GetHashCode();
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
			// Each channel is written as one byte with no length or count, so restoring the color
			// takes exactly four byte reads.
			writer.Write(RValue);
			writer.Write(GValue);
			writer.Write(BValue);
			writer.Write(AValue);
		}
		

		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{
			// Reads must follow the write order R, G, B, A. Swapping two lines would silently swap
			// channels, because every value is a plain byte.
			RValue = reader.ReadUInt8();
			GValue = reader.ReadUInt8();
			BValue = reader.ReadUInt8();
			AValue = reader.ReadUInt8();
		}
	}	
}
