using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class ShowMessageScreenRequest : ShowLabXWindowRequestBase, ICustomSerializable
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXScreenContext Context { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXUserMessage Message { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowMessageScreenRequest;
			if (typedObject == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			return Equals(typedObject);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(ShowMessageScreenRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!base.Equals(typedObject))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Context, typedObject.Context))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Message, typedObject.Message))
			{
				return false;
			}

			return true;
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = 17;
				hashCode = (hashCode * 23) + base.GetHashCode();
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Context);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Message);
				return hashCode;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get
			{
				return 4;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(SerializerWriter writer)
		{
			base.GetObjectData(writer);
		    writer.Write(this.Context);
		    writer.Write(this.Message);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(SerializerReader reader)
		{
			base.SetObjectData(reader);
		    this.Context = reader.Read<LabXScreenContext>();
		    this.Message = reader.Read<LabXUserMessage>();
		}
	}
}
