#pragma warning disable 1591
#region auto generated code

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	public class Range : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			Range typedObject = obj as Range;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(Range typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(Min != typedObject.Min)
			{
				return false;
			}

			else if(Max != typedObject.Max)
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + Min.GetHashCode();

				resultHashCode = resultHashCode * 23 + Max.GetHashCode();
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.Min);

			writer.Write(this.Max);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.Min = reader.ReadFloat32();

			this.Max = reader.ReadFloat32();

			
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public float Min
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public float Max
		{
			get;
			set;
		}
		
	}
	
	public class FactDayTimeTrigger : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool[] Status
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte[] Hour
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte[] Minute
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public byte DayOfWeek
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			FactDayTimeTrigger typedObject = obj as FactDayTimeTrigger;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(FactDayTimeTrigger typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<bool>(this.Status, typedObject.Status))
			{
				return false;
			}

			else if(!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<byte>(this.Hour, typedObject.Hour))
			{
				return false;
			}

			else if(!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals<byte>(this.Minute, typedObject.Minute))
			{
				return false;
			}

			else if(!this.DayOfWeek.Equals(typedObject.DayOfWeek))
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Status);

				resultHashCode = resultHashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Hour);

				resultHashCode = resultHashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode(this.Minute);

				resultHashCode = resultHashCode * 23 + this.DayOfWeek.GetHashCode();
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.Status, 3);

			writer.Write(this.Hour, 3);

			writer.Write(this.Minute, 3);

			writer.Write(this.DayOfWeek);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.Status = reader.ReadArrayBool();

			this.Hour = reader.ReadArrayUInt8();

			this.Minute = reader.ReadArrayUInt8();

			this.DayOfWeek = reader.ReadUInt8();

			
		}


		public override string ToString()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append("FactDayTimeTrigger(");
			
			if (Status != null && Status.Length > 0)
			{
				stringBuilder.Append("Status: ");
				foreach(bool item in this.Status)
				{
				    stringBuilder.Append(item).Append(", ");
				}
			}
			
			if (Hour != null && Hour.Length > 0)
			{
				stringBuilder.Append("Hour: ");
				foreach(byte item in this.Hour)
				{
				    stringBuilder.Append(item).Append(", ");
				}
			}
			
			if (Minute != null && Minute.Length > 0)
			{
				stringBuilder.Append("Minute: ");
				foreach(byte item in this.Minute)
				{
				    stringBuilder.Append(item).Append(", ");
				}
			}
			
			stringBuilder.Append("DayOfWeek: ").Append(this.DayOfWeek);
			
			return stringBuilder.ToString();
		}
	}
	
	public class AvailableAdjustmentSettings : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool ExternalAdjustmentAllowed
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool InternalAdjustmentAllowed
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool TimeTriggerAllowed
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool FactAllowed
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool FactSwitchable
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public float FactTemperatureDeviation
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod InternalAdjustmentMethod
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod ExternalAdjustmentMethod
		{
			get;
			set;
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ushort AdjustmentTolerance
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue MinimalExternalAdjustmentWeight
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue MaximalExternalAdjustmentWeight
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			AvailableAdjustmentSettings typedObject = obj as AvailableAdjustmentSettings;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(AvailableAdjustmentSettings typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(!this.ExternalAdjustmentAllowed.Equals(typedObject.ExternalAdjustmentAllowed))
			{
				return false;
			}

			else if(!this.InternalAdjustmentAllowed.Equals(typedObject.InternalAdjustmentAllowed))
			{
				return false;
			}

			else if(!this.TimeTriggerAllowed.Equals(typedObject.TimeTriggerAllowed))
			{
				return false;
			}

			else if(!this.FactAllowed.Equals(typedObject.FactAllowed))
			{
				return false;
			}

			else if(!this.FactSwitchable.Equals(typedObject.FactSwitchable))
			{
				return false;
			}

			else if(this.FactTemperatureDeviation != typedObject.FactTemperatureDeviation)
			{
				return false;
			}

			else if(!this.InternalAdjustmentMethod.Equals(typedObject.InternalAdjustmentMethod))
			{
				return false;
			}

			else if(!this.ExternalAdjustmentMethod.Equals(typedObject.ExternalAdjustmentMethod))
			{
				return false;
			}

			else if(!this.AdjustmentTolerance.Equals(typedObject.AdjustmentTolerance))
			{
				return false;
			}

			else if(!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.MinimalExternalAdjustmentWeight, typedObject.MinimalExternalAdjustmentWeight))
			{
				return false;
			}

			else if(!PRIRONOR.Spectra.BaseFramework.EqualsHelper.Equals(this.MaximalExternalAdjustmentWeight, typedObject.MaximalExternalAdjustmentWeight))
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + this.ExternalAdjustmentAllowed.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.InternalAdjustmentAllowed.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.TimeTriggerAllowed.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.FactAllowed.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.FactSwitchable.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.FactTemperatureDeviation.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.InternalAdjustmentMethod.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.ExternalAdjustmentMethod.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.AdjustmentTolerance.GetHashCode();

				resultHashCode = resultHashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((object)this.MinimalExternalAdjustmentWeight);

				resultHashCode = resultHashCode * 23 + PRIRONOR.Spectra.BaseFramework.HashCodeHelper.GetHashCode((object)this.MaximalExternalAdjustmentWeight);
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.ExternalAdjustmentAllowed);

			writer.Write(this.InternalAdjustmentAllowed);

			writer.Write(this.TimeTriggerAllowed);

			writer.Write(this.FactAllowed);

			writer.Write(this.FactSwitchable);

			writer.Write(this.FactTemperatureDeviation);

			writer.Write(this.InternalAdjustmentMethod);

			writer.Write(this.ExternalAdjustmentMethod);

			writer.Write(this.AdjustmentTolerance);

			writer.Write(this.MinimalExternalAdjustmentWeight);

			writer.Write(this.MaximalExternalAdjustmentWeight);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.ExternalAdjustmentAllowed = reader.ReadBool();

			this.InternalAdjustmentAllowed = reader.ReadBool();

			this.TimeTriggerAllowed = reader.ReadBool();

			this.FactAllowed = reader.ReadBool();

			this.FactSwitchable = reader.ReadBool();

			this.FactTemperatureDeviation = reader.ReadFloat32();

			this.InternalAdjustmentMethod = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod>();

			this.ExternalAdjustmentMethod = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentMethod>();

			this.AdjustmentTolerance = reader.ReadUInt16();

			this.MinimalExternalAdjustmentWeight = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();

			this.MaximalExternalAdjustmentWeight = reader.Read<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue>();

			
		}
	}
	
	public class MinWeighSettings : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeighingMode Weighing
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public EnvironmentMode Environment
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ValueReleaseMode ValueRelease
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool AutomaticZeroDrift
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			MinWeighSettings typedObject = obj as MinWeighSettings;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(MinWeighSettings typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(!this.Weighing.Equals(typedObject.Weighing))
			{
				return false;
			}

			else if(!this.Environment.Equals(typedObject.Environment))
			{
				return false;
			}

			else if(!this.ValueRelease.Equals(typedObject.ValueRelease))
			{
				return false;
			}

			else if(!this.AutomaticZeroDrift.Equals(typedObject.AutomaticZeroDrift))
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + this.Weighing.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.Environment.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.ValueRelease.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.AutomaticZeroDrift.GetHashCode();
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.Weighing);

			writer.Write(this.Environment);

			writer.Write(this.ValueRelease);

			writer.Write(this.AutomaticZeroDrift);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.Weighing = reader.ReadEnum<WeighingMode>();

			this.Environment = reader.ReadEnum<EnvironmentMode>();

			this.ValueRelease = reader.ReadEnum<ValueReleaseMode>();

			this.AutomaticZeroDrift = reader.ReadBool();

			
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsUnknownErrorException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Error/ Unbekannter Fehler Die Ausführung des Befehls hat zu einem unbekannten Fehler geführt.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1024;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsUnknownErrorException() : 
				base(1024, "Unknown error")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsCommandNotSupportedException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Command not supported/ Befehl nicht unterstützt Mit dem in der Anfrage verwendeten Befehl kann die Wägezelle nicht angesprochen werden.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1025;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsCommandNotSupportedException() : 
				base(1025, "Command not supported")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsInvalidParamException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Invalid parameter/ Ungültiger Parameter Der in der Anfrage übergebene Wert liegt nicht im korrekten Wertebereich.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1026;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsInvalidParamException() : 
				base(1026, "Invalid parameter")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsOperationRefusedException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Operation refused/ Operation abgelehnt Der Befehl kann in diesem Zusammenhang nicht ausgeführt werden.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1027;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsOperationRefusedException() : 
				base(1027, "Operation refused")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsNotStoredException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Not stored/ Nicht gespeichert Die Daten konnten nicht gespeichert werden.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1028;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsNotStoredException() : 
				base(1028, "Not stored")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsReadErrorException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		/// <summary>Read error/ Lese-Fehler Die Daten konnten nicht gelesen werden.</summary>
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1029;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsReadErrorException() : 
				base(1029, "Read error")
		{
		}
	}
	
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
	public class LoadcellSettingsOperationRefusedLftException : PRIRONOR.Spectra.MtRpc.RpcException
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public const short Id = 1030;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LoadcellSettingsOperationRefusedLftException() : 
				base(1030, "Operation refused LFT")
		{
		}
	}
	
	public class GetLftModeResult : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.LftMode CurrentLftMode
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public PRIRONOR.DaVinci.Devices.MtRpc.Weighing.LftMode ConfiguredLftMode
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			GetLftModeResult typedObject = obj as GetLftModeResult;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(GetLftModeResult typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(!this.CurrentLftMode.Equals(typedObject.CurrentLftMode))
			{
				return false;
			}

			else if(!this.ConfiguredLftMode.Equals(typedObject.ConfiguredLftMode))
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + this.CurrentLftMode.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.ConfiguredLftMode.GetHashCode();
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.CurrentLftMode);

			writer.Write(this.ConfiguredLftMode);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.CurrentLftMode = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.LftMode>();

			this.ConfiguredLftMode = reader.ReadEnum<PRIRONOR.DaVinci.Devices.MtRpc.Weighing.LftMode>();

			
		}
	}
	
	public class GetCurrentWeighingModeResult : PRIRONOR.Spectra.MtRpc.Serializer.ICustomSerializable
	{
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeighingMode CurrentMode
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public WeighingMode DefaultMode
		{
			get;
			set;
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			GetCurrentWeighingModeResult typedObject = obj as GetCurrentWeighingModeResult;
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
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(GetCurrentWeighingModeResult typedObject)
		{
			if(typedObject == null)
			{
				return false;
			}

			else if(!this.CurrentMode.Equals(typedObject.CurrentMode))
			{
				return false;
			}

			else if(!this.DefaultMode.Equals(typedObject.DefaultMode))
			{
				return false;
			}

			return true;
		}

		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int resultHashCode = 17;

			unchecked
			{
				resultHashCode = resultHashCode * 23 + this.CurrentMode.GetHashCode();

				resultHashCode = resultHashCode * 23 + this.DefaultMode.GetHashCode();
			}

			return resultHashCode;
		}

		

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}


		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter writer)
		{

			writer.Write(this.CurrentMode);

			writer.Write(this.DefaultMode);

		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader reader)
		{

			this.CurrentMode = reader.ReadEnum<WeighingMode>();

			this.DefaultMode = reader.ReadEnum<WeighingMode>();

			
		}
	}
}

#endregion auto generated code

#pragma warning restore 1591
