using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class ShowLabXWindowRequestBase : ICustomSerializable
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string WindowId { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool HideSystemStatus { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public VisualStateSettings VisualStateSettings { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowLabXWindowRequestBase;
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
		protected bool Equals(ShowLabXWindowRequestBase typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!EqualsHelper.Equals(WindowId, typedObject.WindowId))
			{
				return false;
			}

			if (HideSystemStatus != typedObject.HideSystemStatus)
			{
				return false;
			}

			if (!EqualsHelper.Equals(VisualStateSettings, typedObject.VisualStateSettings))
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
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(WindowId);
				hashCode = (hashCode * 23) + HideSystemStatus.GetHashCode();
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(VisualStateSettings);
				return hashCode;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
		    writer.Write(this.WindowId, 1024);
		    writer.Write(this.HideSystemStatus);
		    writer.Write(this.VisualStateSettings);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
		    this.WindowId = reader.ReadString();
		    this.HideSystemStatus = reader.ReadBool();
		    this.VisualStateSettings = reader.Read<VisualStateSettings>();
		}
	}
}
