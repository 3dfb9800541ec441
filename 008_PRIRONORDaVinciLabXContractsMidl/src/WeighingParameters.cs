using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class WeighingParameters : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.WeighingMode WeighingMode {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.WeighingEnvironment Environment {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.ValueRelease ValueRelease {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.LabXContracts.Midl.ReadabilitySetting ReadabilitySetting {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool AutomaticZeroDriftCompensation {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			WeighingParameters typedObject = obj as WeighingParameters;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(WeighingParameters typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (this.WeighingMode != typedObject.WeighingMode) {
				return false;
			}
			if (this.Environment != typedObject.Environment) {
				return false;
			}
			if (this.ValueRelease != typedObject.ValueRelease) {
				return false;
			}
			if (this.ReadabilitySetting != typedObject.ReadabilitySetting) {
				return false;
			}
			if (this.AutomaticZeroDriftCompensation != typedObject.AutomaticZeroDriftCompensation) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + this.WeighingMode.GetHashCode();
			result = result * 23 + this.Environment.GetHashCode();
			result = result * 23 + this.ValueRelease.GetHashCode();
			result = result * 23 + this.ReadabilitySetting.GetHashCode();
			result = result * 23 + this.AutomaticZeroDriftCompensation.GetHashCode();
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
			writer.Write(WeighingMode);
			writer.Write(Environment);
			writer.Write(ValueRelease);
			writer.Write(ReadabilitySetting);
			writer.Write(AutomaticZeroDriftCompensation);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			WeighingMode = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.WeighingMode>();
			Environment = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.WeighingEnvironment>();
			ValueRelease = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ValueRelease>();
			ReadabilitySetting = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.ReadabilitySetting>();
			AutomaticZeroDriftCompensation = reader.ReadBool();
		}
	}
}
