using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class RpcBool : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool BoolValue {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			RpcBool typedObject = obj as RpcBool;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(RpcBool typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (this.BoolValue != typedObject.BoolValue) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + this.BoolValue.GetHashCode();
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
			writer.Write(BoolValue);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			BoolValue = reader.ReadBool();
		}
	}
}
