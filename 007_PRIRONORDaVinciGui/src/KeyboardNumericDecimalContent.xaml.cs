using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardNumericDecimalContent.xaml
	/// </summary>
	[XamlControl(Guid = "{2FD514CE-B347-4E7C-94F4-38D2317A8709}")]
	public class KeyboardNumericDecimalContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the digit and decimal
		/// keys.
		/// </summary>
		public KeyboardNumericDecimalContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the binding, so nothing else is
		/// set up.
		/// </summary>
		public KeyboardNumericDecimalContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
