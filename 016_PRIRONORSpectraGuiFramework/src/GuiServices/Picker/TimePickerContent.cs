/*
 * Declares an empty UserControl tied to a XAML control id, constructible plainly or from an
 * existing handle.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
		[XamlControl(Guid = "{147F826E-CADD-4311-88ED-C6314CDEA087}")]
		public class TimePickerContent : UserControl
		{
				public TimePickerContent()
				{
				}

				public TimePickerContent(object handle)
						: base(handle)
				{
				}
		}
}
