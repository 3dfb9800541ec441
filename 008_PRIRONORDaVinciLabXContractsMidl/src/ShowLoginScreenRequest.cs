using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class ShowLoginScreenRequest : ShowLabXWindowRequestBase, ICustomSerializable
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string[] UserList { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int SelectedUserIndex { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsPasswordNeeded { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public StatusBar StatusBar { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Text { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowLoginScreenRequest;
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
		protected bool Equals(ShowLoginScreenRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!base.Equals(typedObject))
			{
				return false;
			}

			if (!EqualsHelper.Equals(UserList, typedObject.UserList))
			{
				return false;
			}

			if (SelectedUserIndex != typedObject.SelectedUserIndex)
			{
				return false;
			}

			if (IsPasswordNeeded != typedObject.IsPasswordNeeded)
			{
				return false;
			}

			if (!EqualsHelper.Equals(StatusBar, typedObject.StatusBar))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Text, typedObject.Text))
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
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(UserList);
				hashCode = (hashCode * 23) + SelectedUserIndex.GetHashCode();
				hashCode = (hashCode * 23) + IsPasswordNeeded.GetHashCode();
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(StatusBar);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Text);
				return hashCode;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get
			{
				return 1;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(SerializerWriter writer)
		{
			base.GetObjectData(writer);
		    writer.Write(this.UserList, 1024, 100);
		    writer.Write(this.SelectedUserIndex);
		    writer.Write(this.IsPasswordNeeded);
		    writer.Write(this.StatusBar);
		    writer.Write(this.Text, 1024);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(SerializerReader reader)
		{
			base.SetObjectData(reader);
		    this.UserList = reader.ReadArrayString();
		    this.SelectedUserIndex = reader.ReadInt32();
		    this.IsPasswordNeeded = reader.ReadBool();
		    this.StatusBar = reader.Read<StatusBar>();
		    this.Text = reader.ReadString();
		}
	}
}
