/*
 * Numeric keyboard view model for entering a door aperture. On entering its navigation context it
 * switches the shared keyboard service to the integer-only layout on its first page, then hands
 * its own view key to the base class. Its command forwards to the door-aperture GUI service, which
 * it takes from the global service locator rather than from a constructor parameter.
 */
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureDoorOpening;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
	public class CaptureDoorApertureKeyboardViewModel : KeyboardNumericViewModel
	{
		/*===============================================================================================================*/
		#region Constants

		private static readonly ITypeDescriptor<CaptureDoorApertureKeyboardViewModel> TypeDescriptor = GetTypeDescriptor<CaptureDoorApertureKeyboardViewModel>();

		#endregion Constants

		/*===============================================================================================================*/
		#region Read-Only Fields

		readonly ICaptureDoorApertureGuiService _captureDoorApertureGuiService;

		#endregion Read-Only Fields

		/*===============================================================================================================*/
		#region Constructors

		public CaptureDoorApertureKeyboardViewModel(IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot)
			: base(TypeDescriptor, context, keyboardService, navigationRoot)
		{
			// The service comes from the default service locator at construction time, so it must
			// be registered before this view model is created.
			_captureDoorApertureGuiService = ServiceLocator.Default.GetInstance<ICaptureDoorApertureGuiService>();
			CaptureDoorApertureCommand = new RelayCommand(OnCaptureDoorAperture);
		}

		#endregion Constructors

		/*===============================================================================================================*/
		#region Methods

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// The layout is chosen and its page reset before the base call, so the keyboard is
			// fully set up when the view key is registered.
			ActiveKeyboardLanguage = KeyboardService.BuiltInKeyboardLanguages.NumericInteger;
			// The page is set on the language object assigned just above. Returning to this screen
			// always starts on the first page, whatever page was open last time.
			ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.Page1;
			base.OnEnterContext(ViewKeys.CaptureDoorApertureKeyboard, navigationTicket);
		}
		#endregion Methods

		/*===============================================================================================================*/
		#region Properties

		public ICommand CaptureDoorApertureCommand { get; private set; }

		#endregion Properties

		/*===============================================================================================================*/
		#region Method To Command Mapping

		private void OnCaptureDoorAperture(object argument)
		{
			// The command argument is ignored. This view model passes no value to the service
			// call.
			_captureDoorApertureGuiService.CaptureDoorAperture();
		}

		#endregion Method To Command Mapping
	}
}
