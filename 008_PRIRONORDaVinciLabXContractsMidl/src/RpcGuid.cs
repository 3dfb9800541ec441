using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class RpcGuid : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte[] GuidBytes {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			RpcGuid typedObject = obj as RpcGuid;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(RpcGuid typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<System.Byte>(GuidBytes, typedObject.GuidBytes)) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode<System.Byte>(GuidBytes);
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
			writer.Write(GuidBytes, 32);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			GuidBytes = reader.ReadArrayUInt8();
		}
	}
}
