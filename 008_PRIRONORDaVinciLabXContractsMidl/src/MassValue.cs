using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class MassValue : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.MassUnit Unit {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal Value {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			MassValue typedObject = obj as MassValue;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(MassValue typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (this.Unit != typedObject.Unit) {
				return false;
			}
			if (!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>(this.Value, typedObject.Value)) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + this.Unit.GetHashCode();
			result = result * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((object) this.Value);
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
			writer.Write(Unit);
			writer.Write(Value);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			Unit = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.MassUnit>();
			Value = reader.Read<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal>();
		}
	}
}
