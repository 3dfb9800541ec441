/*
 * Decimal numeric keyboard view model for entering a weight by hand. A caller first stores the
 * unit and allowed decimal places through Prepare. When the capture command runs, the unit is
 * turned into its string form and both values go to the injected capture-weight service. If
 * Prepare was never called, the unit keeps its enum default and the decimal places stay null.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	public class CaptureWeightKeyboardViewModel : KeyboardNumericViewModel
	{
		/*===============================================================================================================*/
		#region Constants

		private static readonly ITypeDescriptor<CaptureWeightKeyboardViewModel> TypeDescriptor = GetTypeDescriptor<CaptureWeightKeyboardViewModel>();

		#endregion Constants


		/*===============================================================================================================*/
		#region Read-Only Fields

		private readonly ICaptureWeightGuiService _captureWeightGuiService;

		#endregion Read-Only Fields


		/*===============================================================================================================*/
		#region Mutable Fields

		private WeightUnit _captureUnit;
		/// <summary>
		/// Null is passed on unchanged to the service, which then gets no decimal-place limit from
		/// this view model.
		/// </summary>
		private int? _allowedDecimalPlaces;
		#endregion Mutable Fields


		/*===============================================================================================================*/
		#region Construction and Destruction

		public CaptureWeightKeyboardViewModel(IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot, ICaptureWeightGuiService captureWeightGuiService)
			: base(TypeDescriptor, context, keyboardService, navigationRoot)
		{
			// The helper's return value is what gets stored, so a missing service is rejected here
			// rather than when the command first runs.
			_captureWeightGuiService = ParameterHelper.ThrowIfNull(captureWeightGuiService, nameof(captureWeightGuiService));
			CaptureWeightCommand = new RelayCommand(OnCaptureWeight);
		}

		#endregion Construction and Destruction

		/*===============================================================================================================*/
		#region Methods

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// Unlike the integer keyboards, this one uses the decimal layout so a fractional
			// weight can be typed.
			ActiveKeyboardLanguage = KeyboardService.BuiltInKeyboardLanguages.NumericDecimal;
			ActiveKeyboardLanguage.ActiveKeyboardPage = ActiveKeyboardLanguage.Page1;
			base.OnEnterContext(ViewKeys.CaptureWeightKeyboard, navigationTicket);
		}

		/// <summary>
		/// Only stores the values and does no checks. They are read when the command executes, so
		/// the latest call before execution wins.
		/// </summary>
		public void Prepare(WeightUnit captureUnit, int? allowedDecimalPlaces)
		{
			_captureUnit = captureUnit;
			_allowedDecimalPlaces = allowedDecimalPlaces;
		}
		#endregion Methods

		/*===============================================================================================================*/
		#region Properties

		public ICommand CaptureWeightCommand { get; private set; }

		#endregion Properties


		/*===============================================================================================================*/
		#region Method To Command Mapping

		private void OnCaptureWeight(object argument)
		{
			// The unit is mapped to text on each execution, not in Prepare, so it always matches
			// the most recent Prepare call.
			_captureWeightGuiService.CaptureWeightForKeyboardInput(WeightUnitStringMapper.GetStringValue(_captureUnit), _allowedDecimalPlaces);
		}

		#endregion Method To Command Mapping
	}
}
