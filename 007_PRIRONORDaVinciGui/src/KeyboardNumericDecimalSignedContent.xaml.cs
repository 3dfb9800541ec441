using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardNumericDecimalSignedContent.xaml
	/// </summary>
	[XamlControl(Guid = "{F9FCAB8F-D8D2-4CC6-9452-102662390D4C}")]
	public class KeyboardNumericDecimalSignedContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the digit, decimal and
		/// sign keys.
		/// </summary>
		public KeyboardNumericDecimalSignedContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the binding and attachment
		/// work.
		/// </summary>
		public KeyboardNumericDecimalSignedContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
