using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardAlphanumericRussianContent.xaml
	/// </summary>
	[XamlControl(Guid = "{D46B40CB-2FD3-4D9D-92A6-8F7B863C0678}")]
	public class KeyboardAlphanumericRussianContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the key layout for this
		/// language.
		/// </summary>
		public KeyboardAlphanumericRussianContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the attachment to the existing
		/// control.
		/// </summary>
		public KeyboardAlphanumericRussianContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
