using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.LabXContracts.Midl {
	public class RpcDateTime : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable {
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Year {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Month {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Day {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Hour {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Minute {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Second {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int Millisecond {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public RpcDateTimeKind Kind {
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj) {
			RpcDateTime typedObject = obj as RpcDateTime;
			if (typedObject == null) {
				return false;
			}
			if (object.ReferenceEquals(this, obj)) {
				return true;
			}
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(RpcDateTime typedObject) {
			if (typedObject == null) {
				return false;
			}
			if (this.Year != typedObject.Year) {
				return false;
			}
			if (this.Month != typedObject.Month) {
				return false;
			}
			if (this.Day != typedObject.Day) {
				return false;
			}
			if (this.Hour != typedObject.Hour) {
				return false;
			}
			if (this.Minute != typedObject.Minute) {
				return false;
			}
			if (this.Second != typedObject.Second) {
				return false;
			}
			if (this.Millisecond != typedObject.Millisecond) {
				return false;
			}
			if (this.Kind != typedObject.Kind) {
				return false;
			}
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + this.Year.GetHashCode();
			result = result * 23 + this.Month.GetHashCode();
			result = result * 23 + this.Day.GetHashCode();
			result = result * 23 + this.Hour.GetHashCode();
			result = result * 23 + this.Minute.GetHashCode();
			result = result * 23 + this.Second.GetHashCode();
			result = result * 23 + this.Millisecond.GetHashCode();
			result = result * 23 + this.Kind.GetHashCode();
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
			writer.Write(Year);
			writer.Write(Month);
			writer.Write(Day);
			writer.Write(Hour);
			writer.Write(Minute);
			writer.Write(Second);
			writer.Write(Millisecond);
			writer.Write(Kind);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader) {
			Year = reader.ReadInt32();
			Month = reader.ReadInt32();
			Day = reader.ReadInt32();
			Hour = reader.ReadInt32();
			Minute = reader.ReadInt32();
			Second = reader.ReadInt32();
			Millisecond = reader.ReadInt32();
			Kind = reader.ReadEnum<PRIRONOR.DaVinci.LabXContracts.Midl.RpcDateTimeKind>();
		}
	}
}
