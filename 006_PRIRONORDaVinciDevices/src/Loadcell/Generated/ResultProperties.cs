using System;
using System.CodeDom.Compiler;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Attributes;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Data;
using PRIRONOR.Spectra.MtRpc.Infrastructure.Serializer;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base;
using PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base.Enum;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class ResultProperties : ICustomSerializable
	{
		// memberAttributes
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public uint AlibiId
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ResultState State
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public SensorTimestamp Timestamp
		{
			get;
			set;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public SensorTimestamp TareTimestamp
		{
			get;
			set;
		}

		// _equatable
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			// try to cast
			var typedObject = obj as ResultProperties;

			// failed
			if (typedObject == null)
			{
				// done
				return false;
			}

			// same?
			if (ReferenceEquals(this, obj))
			{
				// done
				return true;
			}

			// compare objects
			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(ResultProperties typedObject)
		{
			// failed
			if (typedObject == null)
			{
				return false;
			}

			if (AlibiId != typedObject.AlibiId)
			{
				return false;
			}

			if (State != typedObject.State)
			{
				return false;
			}

			if (!EqualsHelper.Equals(Timestamp, typedObject.Timestamp))
			{
				return false;
			}

			if (!EqualsHelper.Equals(TareTimestamp, typedObject.TareTimestamp))
			{
				return false;
			}

			// success
			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			// memberAttributes
			hash = (hash * 23) + AlibiId.GetHashCode();
			hash = (hash * 23) + State.GetHashCode();
			hash = (hash * 23) + HashCodeHelper.GetHashCode(Timestamp);
			hash = (hash * 23) + HashCodeHelper.GetHashCode(TareTimestamp);
			return hash;
		}

		// hierarchy
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		// serialization
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(AlibiId);
			writer.Write(State);
			writer.Write(Timestamp);
			writer.Write(TareTimestamp);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			AlibiId = reader.ReadUInt32();
			State = reader.ReadEnum<ResultState>();
			Timestamp = reader.Read<SensorTimestamp>();
			TareTimestamp = reader.Read<SensorTimestamp>();
		}
		public DateTime LocalTimestamp
		{
			get
			{
				if (Timestamp == null)
				{
					return DateTime.MinValue;
				}

				return new DateTime(Timestamp.Year, Timestamp.Month, Timestamp.Day, Timestamp.Hour, Timestamp.Minute, Timestamp.Second, checked(Timestamp.Hundredth * 10), DateTimeKind.Utc).ToLocalTime();
			}
		}
	}
}
