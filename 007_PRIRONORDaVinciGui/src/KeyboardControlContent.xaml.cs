using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardControlContent.xaml
	/// </summary>
	[XamlControl(Guid = "{A1FAC467-E053-4362-9417-ED8EC427C6EF}")]
	public class KeyboardControlContent : UserControl
	{
		/// <summary>
		/// Parameterless constructor for when the control is created from XAML; the bound view
		/// supplies all the behaviour.
		/// </summary>
		public KeyboardControlContent()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does all the binding, so this
		/// constructor has nothing else to do.
		/// </summary>
		public KeyboardControlContent(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
