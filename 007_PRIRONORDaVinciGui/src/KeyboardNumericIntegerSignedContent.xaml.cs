using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardNumericIntegerSignedContent.xaml
	/// </summary>
	[XamlControl(Guid = "{44306141-B19E-4539-B110-78E75107B9CE}")]
	public class KeyboardNumericIntegerSignedContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the digit and sign keys.
		/// </summary>
		public KeyboardNumericIntegerSignedContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the binding and attachment for
		/// this control.
		/// </summary>
		public KeyboardNumericIntegerSignedContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
