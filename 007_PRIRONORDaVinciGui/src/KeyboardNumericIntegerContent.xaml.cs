using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardNumericIntegerContent.xaml
	/// </summary>
	[XamlControl(Guid = "{EF038D66-0AD2-43D0-A9D4-AA843B9ED0B0}")]
	public class KeyboardNumericIntegerContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the integer digit keys.
		/// </summary>
		public KeyboardNumericIntegerContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the binding, so nothing else is
		/// set up.
		/// </summary>
		public KeyboardNumericIntegerContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
