using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class RpcDecimal : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Low {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Mid {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int High {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsNegative {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte Scale {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			RpcDecimal typedObject = obj as RpcDecimal;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(RpcDecimal typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (this.Low != typedObject.Low) {
				return false;
			}
			if (this.Mid != typedObject.Mid) {
				return false;
			}
			if (this.High != typedObject.High) {
				return false;
			}
			if (this.IsNegative != typedObject.IsNegative) {
				return false;
			}
			if (this.Scale != typedObject.Scale) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + this.Low.GetHashCode();
			result = result * 23 + this.Mid.GetHashCode();
			result = result * 23 + this.High.GetHashCode();
			result = result * 23 + this.IsNegative.GetHashCode();
			result = result * 23 + this.Scale.GetHashCode();
			return result;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId {
			get {
				return 0;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer) {
			writer.Write(Low);
			writer.Write(Mid);
			writer.Write(High);
			writer.Write(IsNegative);
			writer.Write(Scale);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			Low = reader.ReadInt32();
			Mid = reader.ReadInt32();
			High = reader.ReadInt32();
			IsNegative = reader.ReadBool();
			Scale = reader.ReadUInt8();
		}
	}
}
