using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class ShowContentDialogRequest : ShowLabXWindowRequestBase, ICustomSerializable
	{
		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		private static readonly Dictionary<byte, Func<ICustomSerializable>> LabXWindowContentHierarchyFactories = new Dictionary<byte, Func<ICustomSerializable>>
		{
			{
				(byte)0,
				() => new LabXWindowContent()
			},
			{
				(byte)1,
				() => new LabXGrid()
			},
			{
				(byte)2,
				() => new LabXPropertyEditor()
			},
			{
				(byte)3,
				() => new LabXUserMessage()
			},
		};

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Title { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string Icon { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXWindowContent Content { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public LabXStyledButton[] BottomButtons { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public StatusBar StatusBar { get; set; }

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override bool Equals(object obj)
		{
			var typedObject = obj as ShowContentDialogRequest;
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
		protected bool Equals(ShowContentDialogRequest typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}

			if (!base.Equals(typedObject))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Title, typedObject.Title))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Icon, typedObject.Icon))
			{
				return false;
			}

			if (!EqualsHelper.Equals(Content, typedObject.Content))
			{
				return false;
			}

			if (!EqualsHelper.Equals(BottomButtons, typedObject.BottomButtons))
			{
				return false;
			}

			if (!EqualsHelper.Equals(StatusBar, typedObject.StatusBar))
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
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Title);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Icon);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(Content);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(BottomButtons);
				hashCode = (hashCode * 23) + HashCodeHelper.GetHashCode(StatusBar);
				return hashCode;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override byte HierarchyId
		{
			get
			{
				return 3;
			}
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void GetObjectData(SerializerWriter writer)
		{
			base.GetObjectData(writer);
		    writer.Write(this.Title, 1024);
		    writer.Write(this.Icon, 1024);
		    writer.Write(this.Content);
		    writer.Write(this.BottomButtons, 20);
		    writer.Write(this.StatusBar);
		}

		[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override void SetObjectData(SerializerReader reader)
		{
			base.SetObjectData(reader);
		    this.Title = reader.ReadString();
		    this.Icon = reader.ReadString();
		    this.Content = reader.Read<LabXWindowContent>(LabXWindowContentHierarchyFactories);
		    this.BottomButtons = reader.ReadArray<LabXStyledButton>();
		    this.StatusBar = reader.Read<StatusBar>();
		}
	}
}
