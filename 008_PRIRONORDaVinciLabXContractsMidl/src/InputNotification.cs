using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
	/// <summary>
	/// Notification sent from UI to framework when a button is pressed or a keyboard field value is changed.
	/// </summary>
	public class InputNotification : ICustomSerializable
	{
		/// <summary>
		/// Pressed button button group.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public ButtonGroup PressedButtonGroup { get; set; }

		/// <summary>
		/// Pressed button button index.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public int PressedButtonIndex { get; set; }

		/// <summary>
		/// New value eneterd in keyboard for the pressed button in the pressed button group. In case of filter fields this is the complete value of the filter field.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string ChangedValue { get; set; }

		/// <summary>
		/// Indicates if the value was entered through scanner.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsScannerInput { get; set; }

		/// <summary>
		/// Indicates if the current text field value is submitted with OK button on soft keyboard.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public bool IsKeyboardOkPressed { get; set; }

		/// <summary>
		/// The current window id.
		/// </summary>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public string WindowId { get; set; }

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
#pragma warning disable 1591
		public override bool Equals(object obj)
		{
			var typedObject = obj as InputNotification;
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

        /// <inheritdoc/>
		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		protected bool Equals(InputNotification typedObject)
		{
			if (typedObject == null)
			{
				return false;
			}
			if (this.PressedButtonGroup != typedObject.PressedButtonGroup)
			{
				return false;
			}
			if (this.PressedButtonIndex != typedObject.PressedButtonIndex)
			{
				return false;
			}
			if (!EqualsHelper.Equals(this.ChangedValue, typedObject.ChangedValue))
			{
				return false;
			}
			if (this.IsScannerInput != typedObject.IsScannerInput)
			{
				return false;
			}
			if (this.IsKeyboardOkPressed != typedObject.IsKeyboardOkPressed)
			{
				return false;
			}
			if (!EqualsHelper.Equals(this.WindowId, typedObject.WindowId))
			{
				return false;
			}
			return true;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + this.PressedButtonGroup.GetHashCode();
			hash = hash * 23 + this.PressedButtonIndex.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(this.ChangedValue);
			hash = hash * 23 + this.IsScannerInput.GetHashCode();
			hash = hash * 23 + this.IsKeyboardOkPressed.GetHashCode();
			hash = hash * 23 + HashCodeHelper.GetHashCode(this.WindowId);
			return hash;
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual byte HierarchyId
		{
			get
			{
				return 0;
			}
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void GetObjectData(SerializerWriter writer)
		{
			writer.Write(this.PressedButtonGroup);
			writer.Write(this.PressedButtonIndex);
			writer.Write(this.ChangedValue, 1024);
			writer.Write(this.IsScannerInput);
			writer.Write(this.IsKeyboardOkPressed);
			writer.Write(this.WindowId, 1024);
		}

		[GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
		public virtual void SetObjectData(SerializerReader reader)
		{
			this.PressedButtonGroup = reader.ReadEnum<ButtonGroup>();
			this.PressedButtonIndex = reader.ReadInt32();
			this.ChangedValue = reader.ReadString();
			this.IsScannerInput = reader.ReadBool();
			this.IsKeyboardOkPressed = reader.ReadBool();
			this.WindowId = reader.ReadString();
		}
#pragma warning restore 1591
	}
}
