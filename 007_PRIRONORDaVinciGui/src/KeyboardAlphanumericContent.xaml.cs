using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardAlphanumericContent.xaml
	/// </summary>
	[XamlControl(Guid = "{991539FA-D786-4105-A06D-ECEC8786676D}")]
	public class KeyboardAlphanumericContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines all the key content.
		/// </summary>
		public KeyboardAlphanumericContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class handles it, so no extra setup is needed
		/// here.
		/// </summary>
		public KeyboardAlphanumericContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
