/*
 * Presents and edits the solution-specific settings of a weighing method for a settings screen.
 * Every value is read from or written to the held ISolutionMethod under the shared service lock.
 * Enum settings are shown as translated strings, and each option list is a dictionary from display
 * text to enum value, so a picked text is turned back into the enum by lookup. Commands open a
 * selection through SelectValue, and their callbacks check that concentration settings may change,
 * sometimes ask for confirmation, then write the method; some unit changes also clear target
 * concentration and target weight on item templates and on the items of matching tasks.
 * ApplyMethodPropertyChange turns a changed method property name into notifications for the flags
 * derived from it, and OnUpdateMethodReference re-points this object and its three nested view
 * models to a new method.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels
{
	public class MethodSettingsSolutionViewModel : MethodSettingsSpecificConfigurationViewModel
	{
		/// <summary>
		/// One descriptor is shared by all instances: the static constructor fills it with property
		/// mappings, and the instance constructor hands it to the base class.
		/// </summary>
		private static readonly ITypeDescriptor<MethodSettingsSolutionViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<MethodSettingsSolutionViewModel>();

		/// <summary>
		/// Maps each translated RFID tag field name to the field itself. It is filled once, from
		/// the fields the method's configuration reports as available, and its keys are the options
		/// offered for the three result ids.
		/// </summary>
		private readonly Dictionary<string, IdentifierRfidTagField> _fromRfidTagOptions;
		/// <summary>
		/// These option tables map the text shown in a selection list to the enum value written to
		/// the method. Lookups go by text, so the getter that supplies the current value to
		/// SelectValue must use the same translator as the keys, or the no-change check in each
		/// handler never matches.
		/// </summary>
		private readonly Dictionary<string, SoluteWeightSource> _soluteWeightSources;
		private readonly Dictionary<string, SolutionType> _solutionTypes;
		private readonly Dictionary<string, DosingConcentrationUnit> _concentrationUnits;
		private readonly Dictionary<string, DosingVolumetricConcentrationUnit> _volumetricConcentrationUnits;
		private readonly Dictionary<string, ConcentrationUnitType> _concentrationUnitTypes;
		private readonly Dictionary<string, ProductionMode> _productionDateModes;
		private readonly Dictionary<string, ExpiryMode> _expiryDateModes;
		private readonly IMessageBoxGuiService _messageBoxGuiService;
		private readonly ILocalization _localization;
		/// <summary>
		/// A static alias of ServiceLock.Instance, so the Lock.DoSafe calls and the LockScope
		/// blocks in this class use the same lock object.
		/// </summary>
		private static readonly ReentrantLock Lock = ServiceLock.Instance;
		/// <summary>
		/// Not readonly: OnUpdateMethodReference replaces it and ReleaseResources sets it to null,
		/// each under a LockScope.
		/// </summary>
		private ISolutionMethod _solutionMethod;

		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		/// <summary>
		/// Changes only the concentration unit handler. When true, a unit change always clears the
		/// target concentration without asking. When false, the clear happens only after
		/// confirmation, and only when the target type is Gravimetric.
		/// </summary>
		private readonly bool _isWizardMode;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static MethodSettingsSolutionViewModel()
		{
			// Base mappings come first, then this class's own. Entries given a setter lambda are
			// two-way for the view. The others are read-only and change only through commands or
			// through a notification being raised again.
			MapProperties(TypeDescriptor);

			TypeDescriptor.MapProperty("DosingToleranceProfileViewModel", vm => vm.DosingToleranceProfileViewModel);
			TypeDescriptor.MapProperty("DosingPositionViewModel", vm => vm.DosingPositionViewModel);
			TypeDescriptor.MapProperty("SampleChangerViewModel", vm => vm.SampleChangerViewModel);
			TypeDescriptor.MapProperty("IsSoluteWeightSourceDefinable", vm => vm.IsSoluteWeightSourceDefinable);
			TypeDescriptor.MapProperty("SoluteWeightSource", vm => vm.SoluteWeightSource);
			TypeDescriptor.MapProperty("SolutionType", vm => vm.SolutionType);
			TypeDescriptor.MapProperty("ConcentrationUnit", vm => vm.ConcentrationUnit);
			TypeDescriptor.MapProperty("VolumetricConcentrationUnit", vm => vm.VolumetricConcentrationUnit);
			TypeDescriptor.MapProperty("TargetConcentrationUnitType", vm => vm.TargetConcentrationUnitType);
			TypeDescriptor.MapProperty("IsSolutionTypeSolution", vm => vm.IsSolutionTypeSolution);
			TypeDescriptor.MapProperty("IsDensityFromDosingHeadAvailable", vm => vm.IsDensityFromDosingHeadAvailable);
			TypeDescriptor.MapProperty("ProductionDateMode", vm => vm.ProductionDateMode);
			TypeDescriptor.MapProperty("ExpiryDateMode", vm => vm.ExpiryDateMode);
			TypeDescriptor.MapProperty("IsExpiryDateModeDays", vm => vm.IsExpiryDateModeDays);
			TypeDescriptor.MapProperty("IsTargetConcentrationUnitTypeAvailable", vm => vm.IsTargetConcentrationUnitTypeAvailable);
			TypeDescriptor.MapProperty("StockSolutionConcentrationUnit", vm => vm.StockSolutionConcentrationUnit, (vm, value) => vm.StockSolutionConcentrationUnit = value);
			TypeDescriptor.MapProperty("StockSolutionConcentration", vm => vm.StockSolutionConcentration, (vm, value) => vm.StockSolutionConcentration = value);
			TypeDescriptor.MapProperty("CheckSpillover", vm => vm.CheckSpillover, (vm, value) => vm.CheckSpillover = value);
			TypeDescriptor.MapProperty("UseDensityFromDosingHead", vm => vm.UseDensityFromDosingHead, (vm, value) => vm.UseDensityFromDosingHead = value);
			TypeDescriptor.MapProperty("ExpiryDays", vm => vm.ExpiryDays, (vm, value) => vm.ExpiryDays = value);
			TypeDescriptor.MapProperty("SoluteWeightSourceCommand", vm => vm.SoluteWeightSourceCommand);
			TypeDescriptor.MapProperty("SolutionTypeCommand", vm => vm.SolutionTypeCommand);
			TypeDescriptor.MapProperty("ConcentrationUnitCommand", vm => vm.ConcentrationUnitCommand);
			TypeDescriptor.MapProperty("VolumetricConcentrationUnitCommand", vm => vm.VolumetricConcentrationUnitCommand);
			TypeDescriptor.MapProperty("TargetConcentrationUnitTypeCommand", vm => vm.TargetConcentrationUnitTypeCommand);
			TypeDescriptor.MapProperty("ProductionDateModeCommand", vm => vm.ProductionDateModeCommand);
			TypeDescriptor.MapProperty("ExpiryDateModeCommand", vm => vm.ExpiryDateModeCommand);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public MethodSettingsSolutionViewModel(INavigationRoot navigationRoot, ISolutionMethod method, IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
			IToleranceProfileService toleranceProfileService, IMessageBoxGuiService messageBoxGuiService, ILocalization localization, ISelectionService selectionService, bool isWizardMode)
			: base(method, TypeDescriptor)
		{
			_messageBoxGuiService = messageBoxGuiService;
			_localization = localization;
			// Kept typed as ISolutionMethod for all reads and writes below; ParameterHelper
			// rejects a null method.
			_solutionMethod = ParameterHelper.ThrowIfNull(method, "method");
			_weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
			_isWizardMode = isWizardMode;

			// Each nested view model gets the same method. OnUpdateMethodReference later re-points
			// all three, and ReleaseResources disposes them.
			DosingToleranceProfileViewModel = new MethodSettingsDosingToleranceProfileViewModel(method, toleranceProfileService, selectionService, _messageBoxGuiService, _localization);
			DosingPositionViewModel = new MethodSettingsDosingPositionViewModel(navigationRoot, method, messageBoxGuiService, selectionService);
			SampleChangerViewModel = new MethodSettingsSampleChangerViewModel(method);

			// Each command only opens a selection list. The actual change is applied in the
			// callback that the handler passes to SelectValue.
			SoluteWeightSourceCommand = new RelayCommand(HandleSoluteWeightSourceCommand);
			SolutionTypeCommand = new RelayCommand(HandleSolutionTypeCommand);
			ConcentrationUnitCommand = new RelayCommand(HandleConcentrationUnitCommand);
			VolumetricConcentrationUnitCommand = new RelayCommand(HandleVolumetricConcentrationUnitCommand);
			TargetConcentrationUnitTypeCommand = new RelayCommand(HandleTargetConcentrationUnitTypeCommand);
			ProductionDateModeCommand = new RelayCommand(HandleProductionDateModeCommand);
			ExpiryDateModeCommand = new RelayCommand(HandleExpiryDateModeCommand);

			_fromRfidTagOptions = new Dictionary<string, IdentifierRfidTagField>();
			// Read through Lock.DoSafe. The cast throws InvalidCastException if the method does
			// not implement IRfidTagFieldConfigurationProvider.
			var availableRfidTagFields = Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.AvailableRfidTagFields);
			foreach (var identifierRfidTagField in availableRfidTagFields)
			{
				var identifierRfidTagFieldString = MethodsValueTranslator.Translate(identifierRfidTagField);
				// Add throws ArgumentException if two available fields translate to the same text,
				// so their translations must be distinct.
				_fromRfidTagOptions.Add(identifierRfidTagFieldString, identifierRfidTagField);
			}

			// Only these two sources are offered, listed by hand rather than taken from all enum
			// values. The global:: path is needed because inside this class the name
			// SoluteWeightSource refers to the string property.
			var soluteWeightSource1 = global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SoluteWeightSource.ByDifference;
			var soluteWeightSource2 = global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SoluteWeightSource.Dosed;
			_soluteWeightSources = new Dictionary<string, SoluteWeightSource>
			{
				{MethodsValueTranslator.Translate(soluteWeightSource1), soluteWeightSource1},
				{MethodsValueTranslator.Translate(soluteWeightSource2), soluteWeightSource2},
			};

			// Only these two solution types are offered. The full path avoids the clash with the
			// SolutionType string property of this class.
			var solution = global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SolutionType.Solution;
			var pureSolvent = global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SolutionType.PureSolvent;
			_solutionTypes = new Dictionary<string, SolutionType>
			{
				{MethodsValueTranslator.Translate(solution), solution},
				{MethodsValueTranslator.Translate(pureSolvent), pureSolvent}
			};

			// Every value EnumHelper returns is offered, in its order. Add throws
			// ArgumentException if two values share a translation.
			var concentrationUnits = EnumHelper.GetValues<DosingConcentrationUnit>();
			_concentrationUnits = new Dictionary<string, DosingConcentrationUnit>();
			foreach (var concentrationUnit in concentrationUnits)
			{
				var concentrationUnitString = MethodsValueTranslator.Translate(concentrationUnit);
				_concentrationUnits.Add(concentrationUnitString, concentrationUnit);
			}

			var volumetricConcentrationUnits = EnumHelper.GetValues<DosingVolumetricConcentrationUnit>();
			_volumetricConcentrationUnits = new Dictionary<string, DosingVolumetricConcentrationUnit>();
			foreach (var concentrationUnit in volumetricConcentrationUnits)
			{
				var concentrationUnitString = MethodsValueTranslator.Translate(concentrationUnit);
				_volumetricConcentrationUnits.Add(concentrationUnitString, concentrationUnit);
			}

			var concentrationUnitTypes = EnumHelper.GetValues<ConcentrationUnitType>();
			_concentrationUnitTypes = new Dictionary<string, ConcentrationUnitType>();
			foreach (var concentrationUnitType in concentrationUnitTypes)
			{
				// Unit types use the general enum translation, unlike the other options, so the
				// getter on TargetConcentrationUnitType must use the same translator to match the
				// keys. The alias MassConcentration is Gravimetric's value and key, so it is listed once.
				var concentrationUnitTypeString = ValueTranslator.TranslateEnum(concentrationUnitType);
				// Indexer assignment, unlike Add, does not throw on a repeated key: a later value
				// with the same text overwrites the earlier entry.
				_concentrationUnitTypes[concentrationUnitTypeString] = concentrationUnitType;
			}

			// Three production modes are listed explicitly, each keyed by the text the
			// ProductionDateMode getter returns.
			_productionDateModes = new Dictionary<string, ProductionMode>
			{
				{ MethodsValueTranslator.Translate(ProductionMode.DoNotUpdate), ProductionMode.DoNotUpdate },
				{ MethodsValueTranslator.Translate(ProductionMode.UpdateWithCurrentTime), ProductionMode.UpdateWithCurrentTime },
				{ MethodsValueTranslator.Translate(ProductionMode.UpdateInSettlingTime), ProductionMode.UpdateInSettlingTime },
			};

			// Three expiry modes. Only Days makes IsExpiryDateModeDays true, which is what makes
			// the ExpiryDays entry relevant.
			_expiryDateModes = new Dictionary<string, ExpiryMode>
			{
				{ MethodsValueTranslator.Translate(ExpiryMode.DoNotUpdate), ExpiryMode.DoNotUpdate },
				{ MethodsValueTranslator.Translate(ExpiryMode.Days), ExpiryMode.Days },
				{ MethodsValueTranslator.Translate(ExpiryMode.UpdateByMonthsAndYears), ExpiryMode.UpdateByMonthsAndYears },
			};
		}

		public override string Title
		{
			get { return LocalizationHelper.Translate("{MethodSettingsListItemSpecificConfigurationSolution}"); }
		}

		public override string ViewKey
		{
			get { return ViewKeys.MethodSettingsSolution; }
		}

		public MethodSettingsDosingToleranceProfileViewModel DosingToleranceProfileViewModel { get; private set; }
		public MethodSettingsDosingPositionViewModel DosingPositionViewModel { get; private set; }
		public MethodSettingsSampleChangerViewModel SampleChangerViewModel { get; private set; }

		public ICommand SoluteWeightSourceCommand { get; private set; }
		public ICommand SolutionTypeCommand { get; private set; }
		public ICommand ConcentrationUnitCommand { get; private set; }
		public ICommand VolumetricConcentrationUnitCommand { get; private set; }
		public ICommand TargetConcentrationUnitTypeCommand { get; private set; }
		public ICommand ProductionDateModeCommand { get; private set; }
		public ICommand ExpiryDateModeCommand { get; private set; }

		public bool IsSolutionTypeSolution
		{
			// Re-raised by ApplyMethodPropertyChange whenever SolutionType changes.
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.SolutionType == global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SolutionType.Solution; }
		}

		public bool IsDensityFromDosingHeadAvailable
		{
			get
			{
				// True only when all three conditions hold. For example, type Solution, a
				// volumetric unit other than None, and target type Gravimetric give true; the same
				// settings with target type Volumetric give false. Re-raised on changes to
				// SolutionType, VolumetricConcentrationUnit or TargetConcentrationUnitType.
				using (new LockScope(ServiceLock.Instance)) return (_solutionMethod.SolutionType == global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SolutionType.Solution) && (_solutionMethod.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None)
					&& (_solutionMethod.TargetConcentrationUnitType != ConcentrationUnitType.Volumetric);
			}
		}

		public bool IsSoluteWeightSourceDefinable
		{
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.IsSoluteWeightSourceDefinable; }
		}

		public bool IsTargetConcentrationUnitTypeAvailable
		{
			get
			{
				// Uses the first two conditions of IsDensityFromDosingHeadAvailable without the
				// target-type test, so a target type can be chosen only for a solution that has a
				// volumetric unit set.
				using (new LockScope(ServiceLock.Instance)) return (_solutionMethod.SolutionType == global::PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.SolutionType.Solution) && (_solutionMethod.VolumetricConcentrationUnit != DosingVolumetricConcentrationUnit.None);
			}
		}

		public string SoluteWeightSource
		{
			// Returns the same text used as the key in _soluteWeightSources, which lets the
			// handler detect that the picked value equals the current one.
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.SoluteWeightSource); }
		}

		public string SolutionType
		{
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.SolutionType); }
		}

		public string ConcentrationUnit
		{
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.ConcentrationUnit); }
		}

		public string VolumetricConcentrationUnit
		{
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.VolumetricConcentrationUnit); }
		}

		public string TargetConcentrationUnitType
		{
			get { using (new LockScope(ServiceLock.Instance)) return ValueTranslator.TranslateEnum(_solutionMethod.TargetConcentrationUnitType); }
		}

		public string StockSolutionConcentrationUnit
		{
			// The unit is stored and returned as free text, not as an enum.
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.StockSolutionConcentrationUnit; }
			set
			{
				// The changeability check runs first and shows a warning when it fails. A failure
				// of the unit's own validation is rejected without any message.
				var concentrationSettingsValidationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				var concentrationSettingValidationFailed = !string.IsNullOrEmpty(concentrationSettingsValidationMessage);
				if (concentrationSettingValidationFailed)
					ShowSettingsChangeNotAllowedWarning(concentrationSettingsValidationMessage, _messageBoxGuiService, _localization);

				var stockSolutionConcentrationUnitValidationMessage = MethodsValidation.ValidateStockSolutionConcentrationUnit(value);
				if (concentrationSettingValidationFailed || !string.IsNullOrEmpty(stockSolutionConcentrationUnitValidationMessage))
				{
					// Queued with BeginInvoke so the notification fires after the binding's update
					// completes; the view then re-reads and shows the method's unchanged value.
					// The IsDisposed check skips the notification if the view model was released
					// in the meantime.
					Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("StockSolutionConcentrationUnit"); });
					return;
				}
				using (new LockScope(ServiceLock.Instance)) _solutionMethod.StockSolutionConcentrationUnit = value;
			}
		}

		public string StockSolutionConcentration
		{
			// A null concentration is shown as empty text instead of failing on ToString.
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.StockSolutionConcentration == null ? string.Empty : _solutionMethod.StockSolutionConcentration.ToString(); }
			set
			{
				var concentrationSettingsValidationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				var concentrationSettingValidationFailed = !string.IsNullOrEmpty(concentrationSettingsValidationMessage);
				if (concentrationSettingValidationFailed)
					ShowSettingsChangeNotAllowedWarning(concentrationSettingsValidationMessage, _messageBoxGuiService, _localization);

				// Same two-stage check as StockSolutionConcentrationUnit: a warning only for the
				// changeability failure, and a silent reject for an invalid number.
				var stockSolutionConcentrationValidationMessage = MethodsValidation.ValidateStockSolutionConcentration(value);
				if (concentrationSettingValidationFailed || !string.IsNullOrEmpty(stockSolutionConcentrationValidationMessage))
				{
					Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("StockSolutionConcentration"); });
					return;
				}

				var concentration = NumberHelper.ParseDecimal(value);
				// Text that passes validation but does not parse is dropped without a
				// notification, so the view keeps showing what was typed.
				if (concentration == null) return;

				// Stored as a ValueWithPrecision built from the parsed decimal.
				using (new LockScope(ServiceLock.Instance)) _solutionMethod.StockSolutionConcentration = ValueWithPrecision.Create(concentration);
			}
		}

		public bool CheckSpillover
		{
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.CheckSpillover; }
			// Written directly, with no validation or confirmation, unlike the concentration
			// settings.
			set { using (new LockScope(ServiceLock.Instance)) _solutionMethod.CheckSpillover = value; }
		}

		public bool UseDensityFromDosingHead
		{
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.UseDensityFromDosingHead; }
			set
			{
				// Local function that performs the write under a LockScope; both branches below
				// use it so the lock handling stays in one place.
				void ChangeSetting()
				{
					using (new LockScope(ServiceLock.Instance))
						_solutionMethod.UseDensityFromDosingHead = value;
				}

				// Turning the option on needs confirmation; turning it off is applied at once.
				if (value)
				{
					var title = _localization.Translate("{MethodSettingsVolumetricConcentrationMayBeIncorrectTitle}");
					var message = _localization.Translate("{MethodSettingsVolumetricConcentrationMayBeIncorrectMessage}");
					var decisionMessage = _localization.Translate("{MethodSettingsVolumetricConcentrationMayBeIncorrectDecisionMessage}");

					// The callback runs when the box is closed. Only DestructiveYes applies the
					// change; the No action leaves the method as it was.
					_messageBoxGuiService.ShowSmallMessageBox(title, MessageBoxIcon.Critical, Workaction.DestructiveYes, new[] { Workaction.No }, new[]
					{
						new TextArea(new TextElement(message, 1, TextStyle.Normal)),
						new TextArea(new TextElement(decisionMessage, 1, TextStyle.Destructive))
					}, action =>
					{
						if (action == Workaction.DestructiveYes)
							ChangeSetting();

						// Raised whatever the answer, so after No the checkbox re-reads the
						// unchanged false value from the method and unticks itself.
						OnPropertyChanged(nameof(UseDensityFromDosingHead));
					});
				}
				else
				{
					ChangeSetting();
					// Raised here as well, so the view reads back the stored value after the
					// immediate change.
					OnPropertyChanged(nameof(UseDensityFromDosingHead));
				}
			}
		}

		public string ProductionDateMode
		{
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.ProductionDateMode); }
		}

		public string ExpiryDateMode
		{
			get { using (new LockScope(ServiceLock.Instance)) return MethodsValueTranslator.Translate(_solutionMethod.ExpiryDateMode); }
		}

		public bool IsExpiryDateModeDays
		{
			// Re-raised by ApplyMethodPropertyChange when ExpiryDateMode changes.
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.ExpiryDateMode == ExpiryMode.Days; }
		}

		public string ExpiryDays
		{
			// Invariant culture keeps the text plain digits, which is the form the setter parses
			// back with ParseInt.
			get { using (new LockScope(ServiceLock.Instance)) return _solutionMethod.ExpiryDays.ToString(CultureInfo.InvariantCulture); }
			set
			{
				// Accepts whole numbers from 1 to 9999. For example, "0" or "10000" fails and
				// triggers the refresh below, while "30" passes and stores 30.
				var validationMsg = ValidationHelper.ValidateIntegerValue(value, 1, 9999);
				if (!string.IsNullOrEmpty(validationMsg))
				{
					Application.Current.Dispatcher.BeginInvoke(() => { if (!IsDisposed) OnPropertyChanged("ExpiryDays"); });
					return;
				}

				var number = NumberHelper.ParseInt(value);
				// Text that passes validation but does not parse is dropped without a refresh.
				if (number == null) return;
				using (new LockScope(ServiceLock.Instance)) _solutionMethod.ExpiryDays = (int)number;
			}
		}

		public override IEnumerable<string> ResultIdOptions
		{
			// Keys of the RFID option table, which are the translated names of the available tag
			// fields.
			get { return _fromRfidTagOptions.Keys; }
		}

		public override string ResultId1Option
		{
			get
			{
				// Single throws InvalidOperationException if the configured field is not among the
				// available fields, or if more than one entry maps to it.
				var currentOption = Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ResultId1RfidTagField);

				var matchingOption = _fromRfidTagOptions.Single(option => option.Value == currentOption);
				return matchingOption.Key;
			}
			set
			{
				IdentifierRfidTagField option;
				// Text not found in the option table is ignored without any message.
				var res = _fromRfidTagOptions.TryGetValue(value, out option);

				if (res)
				{
					// The configuration is replaced by the result of ChangeResultId1RfidTagField
					// rather than edited in place, and the read and the write happen in one DoSafe
					// call.
					Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration = ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ChangeResultId1RfidTagField(option));
				}
			}
		}

		public override string ResultId2Option
		{
			get
			{
				// Works like ResultId1Option, but for the second result id field.
				var currentOption = Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ResultId2RfidTagField);

				var matchingOption = _fromRfidTagOptions.Single(option => option.Value == currentOption);
				return matchingOption.Key;
			}
			set
			{
				IdentifierRfidTagField option;
				var res = _fromRfidTagOptions.TryGetValue(value, out option);

				if (res)
				{
					Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration = ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ChangeResultId2RfidTagField(option));
				}
			}
		}

		public override string ResultId3Option
		{
			get
			{
				// Works like ResultId1Option, but for the third result id field.
				var currentOption = Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ResultId3RfidTagField);

				var matchingOption = _fromRfidTagOptions.Single(option => option.Value == currentOption);
				return matchingOption.Key;
			}
			set
			{
				IdentifierRfidTagField option;
				var res = _fromRfidTagOptions.TryGetValue(value, out option);

				if (res)
				{
					Lock.DoSafe(() => ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration = ((IRfidTagFieldConfigurationProvider)_solutionMethod).RfidTagFieldConfiguration.ChangeResultId3RfidTagField(option));
				}
			}
		}

		private void HandleSoluteWeightSourceCommand()
		{
			// The current display text is passed so the list can show it as selected. The callback
			// receives the text that was picked.
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionSoluteWeightSource}"), _soluteWeightSources.Keys, SoluteWeightSource, value =>
			{
				// An empty or unchanged pick does nothing, and text missing from the table is also
				// dropped. This handler, unlike the others, skips the changeability check.
				if (string.IsNullOrEmpty(value) || SoluteWeightSource == value) return;

				SoluteWeightSource soluteWeightSource;
				if (!_soluteWeightSources.TryGetValue(value, out soluteWeightSource)) return;

				using (new LockScope(ServiceLock.Instance)) _solutionMethod.SoluteWeightSource = soluteWeightSource;
			});
		}

		private void HandleSolutionTypeCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionSolutionType}"), _solutionTypes.Keys, SolutionType, value =>
			{
				if (string.IsNullOrEmpty(value) || SolutionType == value) return;

				// A solution type change is allowed only when the concentration settings are
				// changeable; otherwise a warning is shown and nothing is written.
				var validationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				if (!string.IsNullOrEmpty(validationMessage))
				{
					ShowSettingsChangeNotAllowedWarning(validationMessage, _messageBoxGuiService, _localization);
					return;
				}
				SolutionType solutionType;
				if (!_solutionTypes.TryGetValue(value, out solutionType)) return;

				using (new LockScope(ServiceLock.Instance)) _solutionMethod.SolutionType = solutionType;
			});
		}

		private void HandleConcentrationUnitCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionConcentrationUnit}"), _concentrationUnits.Keys, ConcentrationUnit, value =>
			{
				if (string.IsNullOrEmpty(value) || ConcentrationUnit == value) return;

				var validationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				if (!string.IsNullOrEmpty(validationMessage))
				{
					ShowSettingsChangeNotAllowedWarning(validationMessage, _messageBoxGuiService, _localization);
					return;
				}

				// For example, outside the wizard with target type Gravimetric, picking a new unit
				// asks first. In the wizard the dialog is skipped, and the clear happens below.
				if (!_isWizardMode && _solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Gravimetric)
				{
					var resetTargetConcentrationString = LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetTitle}");
					var resetTargetConcentrationMessageString = LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetDueToGravimetricUnitChange}");

					// On DestructiveYes the unit is set and the target concentration is cleared
					// within one lock scope. Any other answer re-raises ConcentrationUnit so the
					// selection shows the unchanged unit again.
					GlobalDialogs.WarnContinueChange(resetTargetConcentrationString, resetTargetConcentrationMessageString, new Action<Workaction>(workaction =>
					{
						if (workaction == Workaction.DestructiveYes)
						{
							using (new LockScope(ServiceLock.Instance))
							{
								SetGravimetricConcentrationUnitOnMethod(value);
								ResetTargetConcentration();
							}
						}
						else
							OnPropertyChanged(nameof(ConcentrationUnit));
					}));
					// Returning here stops the unconfirmed path below from also setting the unit.
					return;
				}

				// Reached in wizard mode or when the target type is not Gravimetric; the target
				// concentration is cleared only in wizard mode.
				using (new LockScope(ServiceLock.Instance))
				{
					SetGravimetricConcentrationUnitOnMethod(value);
					if (_isWizardMode)
						ResetTargetConcentration();
				}
			});
		}

		/// <summary>
		/// Writes the looked-up unit to ConcentrationUnit. Text missing from _concentrationUnits
		/// leaves the method unchanged. Both callers hold a LockScope around the call.
		/// </summary>
		private void SetGravimetricConcentrationUnitOnMethod(string value)
		{
			DosingConcentrationUnit concentrationUnit;
			if (!_concentrationUnits.TryGetValue(value, out concentrationUnit)) return;

			_solutionMethod.ConcentrationUnit = concentrationUnit;
		}

		private void HandleVolumetricConcentrationUnitCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionVolumetricConcentrationUnit}"), _volumetricConcentrationUnits.Keys, VolumetricConcentrationUnit, value =>
			{
				if (string.IsNullOrEmpty(value) || VolumetricConcentrationUnit == value) return;

				var validationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				if (!string.IsNullOrEmpty(validationMessage))
				{
					ShowSettingsChangeNotAllowedWarning(validationMessage, _messageBoxGuiService, _localization);
					return;
				}

				// Unlike the gravimetric case, this does not depend on wizard mode, and a
				// confirmed change also clears the target weight of the solution.
				if (_solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric)
				{
					var resetTargetConcentrationString = LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetTitle}");
					var resetTargetConcentrationMessageString = LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetDueToVolumetricUnitChange}");

					GlobalDialogs.WarnContinueChange(resetTargetConcentrationString, resetTargetConcentrationMessageString, new Action<Workaction>(workaction =>
					{
						if (workaction == Workaction.DestructiveYes)
						{
							using (new LockScope(ServiceLock.Instance))
							{
								SetVolumetricConcentrationUnitOnMethod(value);
								ResetTargetConcentration();
								ResetTargetWeightSolution();
							}
						}
						else
							OnPropertyChanged(nameof(VolumetricConcentrationUnit));
					}));
					return;
				}

				// When the target type is not Volumetric, the new unit is written without asking
				// and no targets are cleared.
				using (new LockScope(ServiceLock.Instance))
					SetVolumetricConcentrationUnitOnMethod(value);
			});
		}

		/// <summary>
		/// Writes the looked-up unit to VolumetricConcentrationUnit. Text missing from the table
		/// leaves the method unchanged; the callers hold a LockScope.
		/// </summary>
		private void SetVolumetricConcentrationUnitOnMethod(string value)
		{
			DosingVolumetricConcentrationUnit concentrationUnit;
			if (!_volumetricConcentrationUnits.TryGetValue(value, out concentrationUnit)) return;

			_solutionMethod.VolumetricConcentrationUnit = concentrationUnit;
		}

		private void HandleTargetConcentrationUnitTypeCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationUnitType}"), _concentrationUnitTypes.Keys, TargetConcentrationUnitType, value =>
			{
				if (string.IsNullOrEmpty(value) || TargetConcentrationUnitType == value) return;

				var validationMessage = MethodsValidation.ValidateSolutionConcentrationSettingsChangeable(_solutionMethod);
				if (!string.IsNullOrEmpty(validationMessage))
				{
					ShowSettingsChangeNotAllowedWarning(validationMessage, _messageBoxGuiService, _localization);
					return;
				}

				// Every accepted type change asks for confirmation, with no wizard-mode shortcut,
				// because it clears both the target concentration and the target weight.
				GlobalDialogs.WarnContinueChange(LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetTitle}"), LocalizationHelper.Translate("{MethodSettingsSolutionTargetConcentrationResetDueToConcentrationTypeChange}"), workaction =>
				{
					if (workaction == Workaction.DestructiveYes)
					{
						using (new LockScope(ServiceLock.Instance))
						{
							SetTargetConcentrationUnitTypeOnMethod(value);
							ResetTargetConcentration();
							ResetTargetWeightSolution();
						}
					}
					else
					{
						// Re-raising the property lets the view show the unchanged type again
						// after the change is declined.
						using (new LockScope(ServiceLock.Instance))
							OnPropertyChanged(nameof(TargetConcentrationUnitType));
					}
				});
			});
		}

		/// <summary>
		/// Text missing from _concentrationUnitTypes leaves the target type unchanged; the caller
		/// holds a LockScope.
		/// </summary>
		private void SetTargetConcentrationUnitTypeOnMethod(string value)
		{
			ConcentrationUnitType concentrationUnit;
			if (!_concentrationUnitTypes.TryGetValue(value, out concentrationUnit)) return;

			_solutionMethod.TargetConcentrationUnitType = concentrationUnit;
		}


		/// <summary>
		/// Sets TargetConcentration to null on every item template and on the items of each
		/// matching task. Callers hold a LockScope.
		/// </summary>
		private void ResetTargetConcentration()
		{
			ApplyOnTemplateAndItem(template =>
			{
				template.TargetConcentration = null;
			}, item =>
			{
				item.TargetConcentration = null;
			});
		}

		/// <summary>
		/// Clears the target weight of the solution through SetTargetWeightSolution(null), on the
		/// same templates and items as ResetTargetConcentration.
		/// </summary>
		private void ResetTargetWeightSolution()
		{
			ApplyOnTemplateAndItem(template =>
			{
				template.SetTargetWeightSolution(null);
			}, item =>
			{
				item.SetTargetWeightSolution(null);
			});
		}

		private void ApplyOnTemplateAndItem(Action<ISolutionItemTemplate> solutionItemTemplateAction, Action<ISolutionItem> solutionItemAction)
		{
			// Each template is cast to ISolutionItemTemplate, which throws InvalidCastException if
			// a template is of another type.
			foreach (var itemTemplate in _solutionMethod.ItemTemplates)
				solutionItemTemplateAction((ISolutionItemTemplate)itemTemplate);

			// Picks tasks that use this very method instance, plus the current task if its method
			// shares this method's group. For example, a current task running a different method
			// of the same group is included, while a non-current task of that group is not.
			var tasks = _weighingTaskApplicationFacade.Tasks.Where(task => task.Method == _solutionMethod || (_weighingTaskApplicationFacade.CurrentTask == task && task.Method.MethodGroup == _solutionMethod.MethodGroup));
			// Cast throws InvalidCastException during enumeration if a picked task is not an
			// ISolutionTask, and likewise for each item that is not an ISolutionItem.
			foreach (var task in tasks.Cast<ISolutionTask>())
			{
				foreach (var item in task.Items.Cast<ISolutionItem>())
					solutionItemAction(item);
			}
		}

		private void HandleProductionDateModeCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionProductionDateMode}"), _productionDateModes.Keys, ProductionDateMode, productionMode =>
			{
				if (string.IsNullOrEmpty(productionMode) || ProductionDateMode == productionMode) return;

				ProductionMode selectedProductionMode;
				if (!_productionDateModes.TryGetValue(productionMode, out selectedProductionMode)) return;
				using (new LockScope(ServiceLock.Instance)) _solutionMethod.ProductionDateMode = selectedProductionMode;
			});
		}

		private void HandleExpiryDateModeCommand()
		{
			SelectValue(LocalizationHelper.Translate("{MethodSettingsSolutionExpiryDateMode}"), _expiryDateModes.Keys, ExpiryDateMode, expiryMode =>
			{
				if (string.IsNullOrEmpty(expiryMode) || ExpiryDateMode == expiryMode) return;

				ExpiryMode selectedExpiryMode;
				if (!_expiryDateModes.TryGetValue(expiryMode, out selectedExpiryMode)) return;
				using (new LockScope(ServiceLock.Instance)) _solutionMethod.ExpiryDateMode = selectedExpiryMode;
			});
		}

		protected override void OnUpdateMethodReference(IWeighingMethod method)
		{
			// Any method type other than ISolutionMethod is refused with InvalidOperationException
			// before any state changes.
			var actualMethod = method as ISolutionMethod;
			if (actualMethod == null)
			{
				var msg = string.Format(CultureInfo.InvariantCulture, "Only methods of type '{0}' are allowed.", typeof(ISolutionMethod));
				throw new InvalidOperationException(msg);
			}

			using (new LockScope(ServiceLock.Instance)) _solutionMethod = actualMethod;

			// The nested view models are re-pointed after this object's own field, so all four
			// refer to the same method.
			DosingToleranceProfileViewModel.UpdateDosingToleranceProfileConfigurationProviderReference(actualMethod);
			DosingPositionViewModel.UpdateDosingPositionConfigurationProviderReference(actualMethod);
			SampleChangerViewModel.UpdateSampleChangerConfigurationProviderReference(actualMethod);
		}

		protected override void ApplyMethodPropertyChange(string propertyName)
		{
			// Maps a method property name to the derived flags that depend on it; names not listed
			// raise nothing here.
			switch (propertyName)
			{
				case "SolutionType":
					OnPropertyChanged("IsSolutionTypeSolution");
					OnPropertyChanged("IsDensityFromDosingHeadAvailable");
					OnPropertyChanged("IsTargetConcentrationUnitTypeAvailable");
					break;
				case "ExpiryDateMode":
					OnPropertyChanged("IsExpiryDateModeDays");
					break;
				case "VolumetricConcentrationUnit":
					OnPropertyChanged("IsDensityFromDosingHeadAvailable");
					OnPropertyChanged("IsTargetConcentrationUnitTypeAvailable");
					break;
				case "TargetConcentrationUnitType":
					OnPropertyChanged("IsDensityFromDosingHeadAvailable");
					break;
			}
		}

		protected override void ReleaseResources()
		{
			// Each nested view model is disposed and its property nulled, so a second call finds
			// null and skips it.
			if (DosingToleranceProfileViewModel != null)
			{
				DosingToleranceProfileViewModel.Dispose();
				DosingToleranceProfileViewModel = null;
			}

			if (DosingPositionViewModel != null)
			{
				DosingPositionViewModel.Dispose();
				DosingPositionViewModel = null;
			}

			if (SampleChangerViewModel != null)
			{
				SampleChangerViewModel.Dispose();
				SampleChangerViewModel = null;
			}

			// The field is cleared under the same lock the getters use when they read it.
			using (new LockScope(ServiceLock.Instance))
				_solutionMethod = null;
		}
	}
}
