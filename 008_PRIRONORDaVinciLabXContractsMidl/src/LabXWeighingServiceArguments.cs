namespace PRIRONOR.DaVinci.LabXContracts.Midl {
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;

// (DetectWeightRequest)
public class DetectWeightRequest : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public WeightDetectionParameters DetectionParameters { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as DetectWeightRequest; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(DetectWeightRequest typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!EqualsHelper.Equals(DetectionParameters, typedObject.DetectionParameters)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + HashCodeHelper.GetHashCode(DetectionParameters);

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(DetectionParameters);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		DetectionParameters = reader.Read<WeightDetectionParameters>();
	}
}

// (WeightDetectionParameters)
public class WeightDetectionParameters : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public WeightDetectionMode Mode { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public MassValue Threshold { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as WeightDetectionParameters; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(WeightDetectionParameters typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!Mode.Equals(typedObject.Mode)) {
			return false;
		}
		if (!EqualsHelper.Equals(Threshold, typedObject.Threshold)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + Mode.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(Threshold);

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(Mode);
		writer.Write(Threshold);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		Mode = reader.ReadEnum<WeightDetectionMode>();
		Threshold = reader.Read<MassValue>();
	}
}

// (DoZeroRequest)
public class DoZeroRequest : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public bool Immediate { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as DoZeroRequest; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(DoZeroRequest typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!Immediate.Equals(typedObject.Immediate)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + Immediate.GetHashCode();

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(Immediate);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		Immediate = reader.ReadBool();
	}
}

// (DoTareRequest)
public class DoTareRequest : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public bool Immediate { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as DoTareRequest; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(DoTareRequest typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!Immediate.Equals(typedObject.Immediate)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + Immediate.GetHashCode();

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(Immediate);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		Immediate = reader.ReadBool();
	}
}

// (SetTareRequest)
public class SetTareRequest : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public MassValue PreTare { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as SetTareRequest; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(SetTareRequest typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!EqualsHelper.Equals(PreTare, typedObject.PreTare)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + HashCodeHelper.GetHashCode(PreTare);

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(PreTare);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		PreTare = reader.Read<MassValue>();
	}
}

// (DetectWeightAnswer)
public class DetectWeightAnswer : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DetectWeightResult Result { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public WeightMeasurement Measurement { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public int NumberOfPieces { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as DetectWeightAnswer; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(DetectWeightAnswer typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!Result.Equals(typedObject.Result)) {
			return false;
		}
		if (!EqualsHelper.Equals(Measurement, typedObject.Measurement)) {
			return false;
		}
		if (!NumberOfPieces.Equals(typedObject.NumberOfPieces)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + Result.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(Measurement);
			hash = hash * 23 + NumberOfPieces.GetHashCode();

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(Result);
		writer.Write(Measurement);
		writer.Write(NumberOfPieces);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		Result = reader.ReadEnum<DetectWeightResult>();
		Measurement = reader.Read<WeightMeasurement>();
		NumberOfPieces = reader.ReadInt32();
	}
}

// (DoZeroAnswer)
public class DoZeroAnswer : ICustomSerializable {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public ZeroingResult Result { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public RpcBool IsStable { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public WeightMeasurement Measurement { get; set; }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override bool Equals(object obj) {
		var typedObject = obj as DoZeroAnswer; // As; This is no Nullable<T> type => OK to use as
		if (typedObject == null) {
			return false;
		}
		if (object.ReferenceEquals(this, obj)) {
			return true;
		}
		return Equals(typedObject);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	protected bool Equals(DoZeroAnswer typedObject)  {
		if (typedObject == null) {
			return false;
		}
		if (!Result.Equals(typedObject.Result)) {
			return false;
		}
		if (!EqualsHelper.Equals(IsStable, typedObject.IsStable)) {
			return false;
		}
		if (!EqualsHelper.Equals(Measurement, typedObject.Measurement)) {
			return false;
		}
		return true;

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public override int GetHashCode()  {
		unchecked {
			int hash = 17;
			hash = hash * 23 + Result.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(IsStable);
			hash = hash * 23 + HashCodeHelper.GetHashCode(Measurement);

			return hash;
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual byte HierarchyId {
		get {
			return 0; // Generated types have no inheritance tree. 
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void GetObjectData(SerializerWriter writer) {
		writer.Write(Result);
		writer.Write(IsStable);
		writer.Write(Measurement);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public virtual void SetObjectData(SerializerReader reader) {
		Result = reader.ReadEnum<ZeroingResult>();
		IsStable = reader.Read<RpcBool>();
		Measurement = reader.Read<WeightMeasurement>();
	}
}

}
