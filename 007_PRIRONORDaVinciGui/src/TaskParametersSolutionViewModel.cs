/*
 * Binds the solution-preparation parameters of the current weighing task and its current item to
 * editable fields. Each field is a nested TaskParameterViewModel built in
 * OnCreateNestedViewModels. The OnUpdate… overrides copy values from the facade's current task,
 * item and method into those fields and set their states. OnSaveItemProperties and OnSaveToTask
 * parse the field text back into the model. Production and expiry dates come only from a date
 * picker, are cached in private fields, and are written to the task on save. Nearly every read or
 * write of facade objects runs inside a LockScope on ServiceLock.Instance.
 */
namespace PRIRONOR.DaVinci.Gui {
	using System;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Threading;
	using PRIRONOR.DaVinci.BusinessLogic.Methods;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
	using PRIRONOR.DaVinci.BusinessLogic.Time;
	using PRIRONOR.DaVinci.BusinessLogic.Utilities;
	using PRIRONOR.DaVinci.Devices.Utilities;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Input;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
	using PRIRONOR.DaVinci.Base.Localization;

	/// <summary>
	/// Casts CurrentTask, CurrentItem and CurrentMethod to ISolutionTask, ISolutionItem and
	/// ISolutionMethod throughout, so it only works while the facade holds solution objects; any
	/// other object type makes a cast throw InvalidCastException.
	/// </summary>
	public class TaskParametersSolutionViewModel : TaskParametersDosingViewModel {
		/// <summary>
		/// Shared by every instance; filled once by the static constructor and handed to the base
		/// constructor.
		/// </summary>
		private static readonly ITypeDescriptor<TaskParametersSolutionViewModel> TypeDescriptor;
		private readonly IPickerService _pickerService;
		/// <summary>
		/// Hold the task's dates between loading or picking and OnSaveToTask, which writes these
		/// fields rather than the date text boxes.
		/// </summary>
		private DateTime? _productionDate;
		private DateTime? _expiryDate;
		/// <summary>
		/// Backs IsEnabled, which turns false once the current item has a result.
		/// </summary>
		private bool _isEnabled;

		/// <summary>
		/// Maps the base dosing properties first, then this class's properties; entries with a
		/// setter are writable, while getter-only entries (flags, dates, unit, label, commands) are
		/// read-only.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static TaskParametersSolutionViewModel() {
			TypeDescriptor = GetTypeDescriptor<TaskParametersSolutionViewModel>();
			MapTaskParametersDosingViewModelProperties(TypeDescriptor);
			TypeDescriptor.MapProperty(
				"TargetWeightSolution",
				vm => vm.TargetWeightSolution,
				(vm, value) => vm.TargetWeightSolution = value);
			TypeDescriptor.MapProperty(
				"TargetConcentration",
				vm => vm.TargetConcentration,
				(vm, value) => vm.TargetConcentration = value);
			TypeDescriptor.MapProperty(
				"DilutionFactor",
				vm => vm.DilutionFactor,
				(vm, value) => vm.DilutionFactor = value);
			TypeDescriptor.MapProperty(
				"Purity",
				vm => vm.Purity,
				(vm, value) => vm.Purity = value);
			TypeDescriptor.MapProperty(
				"MolarMass",
				vm => vm.MolarMass,
				(vm, value) => vm.MolarMass = value);
			TypeDescriptor.MapProperty(
				"DensityOfSolution",
				vm => vm.DensityOfSolution,
				(vm, value) => vm.DensityOfSolution = value);
			TypeDescriptor.MapProperty(
				"StockSolutionConcentrationUnit",
				vm => vm.StockSolutionConcentrationUnit,
				(vm, value) => vm.StockSolutionConcentrationUnit = value);
			TypeDescriptor.MapProperty(
				"StockSolutionConcentration",
				vm => vm.StockSolutionConcentration,
				(vm, value) => vm.StockSolutionConcentration = value);
			TypeDescriptor.MapProperty(
				"IsTargetConcentrationDefinable",
				vm => vm.IsTargetConcentrationDefinable);
			TypeDescriptor.MapProperty(
				"IsDilutionFactorDefinable",
				vm => vm.IsDilutionFactorDefinable);
			TypeDescriptor.MapProperty(
				"ProductionDate",
				vm => vm.ProductionDate);
			TypeDescriptor.MapProperty(
				"ExpiryDate",
				vm => vm.ExpiryDate);
			TypeDescriptor.MapProperty(
				"TargetWeightSolutionUnit",
				vm => vm.TargetWeightSolutionUnit);
			TypeDescriptor.MapProperty(
				"TargetWeightSolutionLabel",
				vm => vm.TargetWeightSolutionLabel);
			TypeDescriptor.MapProperty(
				"ProductionDateCommand",
				vm => vm.ProductionDateCommand);
			TypeDescriptor.MapProperty(
				"ExpiryDateCommand",
				vm => vm.ExpiryDateCommand);
		}

		public TaskParametersSolutionViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IPickerService pickerService, ILocalization localization)
			: base(weighingTaskApplicationFacade, localization, TypeDescriptor) {
			// The picker service is used only by the two date commands.
			_pickerService = ParameterHelper.ThrowIfNull(pickerService, "pickerService");

			ExpiryDateCommand = new RelayCommand(HandleExpiryDateCommand);
			ProductionDateCommand = new RelayCommand(HandleProductionDateCommand);

			// Reads the method's concentration unit type on each validation rather than once, so a
			// method change after construction is still honoured.
			RegisterValidator("TargetWeightSolutionTextBox", (targetValueSolution, intermediate) => {
				bool isVolumetric = ((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method).TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
				return GuiValidationHelper.ValidateTargetValueSolution(targetValueSolution, isVolumetric, intermediate);
			});
			RegisterValidator("TargetConcentrationTextBox", (targetConcentration, intermediate) => GuiValidationHelper.ValidateTargetConcentration((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method, targetConcentration, intermediate));
			// Validators with no dependence on the current task or method are passed as method
			// groups.
			RegisterValidator("DilutionFactorTextBox", GuiValidationHelper.ValidateDilutionFactor);
			// Purity is validated against the current item, read from the facade at validation
			// time.
			RegisterValidator("PurityTextBox", (purityForSolution, intermediate) => GuiValidationHelper.ValidatePurityForSolution((ISolutionItem) WeighingTaskApplicationFacade.CurrentItem, purityForSolution, intermediate));
			RegisterValidator("MolarMassTextBox", GuiValidationHelper.ValidateMolarMassForSolution);
			RegisterValidator("DensityOfSolutionTextBox", GuiValidationHelper.ValidateDensityOfSolution);
			RegisterValidator("StockSolutionConcentrationUnitTextBox", GuiValidationHelper.ValidateStockSolutionConcentrationUnit);
			RegisterValidator("StockSolutionConcentrationTextBox", GuiValidationHelper.ValidateStockSolutionConcentration);
		}

		/// <summary>
		/// Each nested view model takes two checks: a plain one that counts a value as valid when
		/// the MethodsValidation message is null or empty, and a GUI one that also takes the
		/// intermediate flag.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected override void OnCreateNestedViewModels() {
			using (new LockScope(ServiceLock.Instance)) {
				// For a volumetric method both checks pass isVolumetric as true, so the same text
				// can be judged differently once the method's unit type changes.
				TargetWeightSolution = new TaskParameterViewModel(targetValueSolution => {
					var isVolumetric = ((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method).TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
					return String.IsNullOrEmpty(MethodsValidation.ValidateTargetValueSolution(targetValueSolution, isVolumetric));
				}, (targetValueSolution, intermediate) => {
					var isVolumetric = ((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method).TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
					return GuiValidationHelper.ValidateTargetValueSolution(targetValueSolution, isVolumetric, intermediate);
				});

				TargetConcentration = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateTargetConcentration((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method, value)), (targetConcentration, intermediate) => GuiValidationHelper.ValidateTargetConcentration((ISolutionMethod) WeighingTaskApplicationFacade.CurrentTask.Method, targetConcentration, intermediate));
				DilutionFactor = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateDilutionFactor(value)), GuiValidationHelper.ValidateDilutionFactor);
				Purity = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidatePurityForSolution((ISolutionItem) WeighingTaskApplicationFacade.CurrentItem, value)), (purityForSolution, intermediate) => GuiValidationHelper.ValidatePurityForSolution((ISolutionItem) WeighingTaskApplicationFacade.CurrentItem, purityForSolution, intermediate));
				MolarMass = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateMolarMassForSolution(value)), GuiValidationHelper.ValidateMolarMassForSolution);
				DensityOfSolution = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateDensityOfSolution(value)), GuiValidationHelper.ValidateDensityOfSolution);
				StockSolutionConcentrationUnit = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateStockSolutionConcentrationUnit(value)), GuiValidationHelper.ValidateStockSolutionConcentrationUnit);
				StockSolutionConcentration = new TaskParameterViewModel(value => String.IsNullOrEmpty(MethodsValidation.ValidateStockSolutionConcentration(value)), GuiValidationHelper.ValidateStockSolutionConcentration);
				// The date fields accept any text, because their values are set only through the
				// picker callbacks.
				ProductionDate = new TaskParameterViewModel(value => true, (value, intermediate) => true);
				ExpiryDate = new TaskParameterViewModel(value => true, (value, intermediate) => true);
			}
		}

		/// <summary>
		/// Copies the current item's values into the item fields; a null model value clears the
		/// text instead of writing an empty number.
		/// </summary>
		protected override void OnUpdateCurrentItemParameterValues() {
			ISolutionItem solutionItem;
			using (new LockScope(ServiceLock.Instance)) {
				solutionItem = (ISolutionItem) WeighingTaskApplicationFacade.CurrentItem;
				if (solutionItem.TargetWeightSolution != null) {
					TargetWeightSolution.ValueText = NumberHelper.ToString(solutionItem.TargetWeightSolution.Value);
				} else {
					TargetWeightSolution.ClearValueText();
				}
				if (solutionItem.TargetConcentration != null) {
					TargetConcentration.ValueText = NumberHelper.ToString(solutionItem.TargetConcentration.Value);
				} else {
					TargetConcentration.ClearValueText();
				}
				if (solutionItem.DilutionFactor != null) {
					DilutionFactor.ValueText = NumberHelper.ToString(solutionItem.DilutionFactor.Value);
				} else {
					DilutionFactor.ClearValueText();
				}
				if (solutionItem.Purity != null) {
					Purity.ValueText = NumberHelper.ToString(solutionItem.Purity.Value);
				} else {
					Purity.ClearValueText();
				}
				if (solutionItem.MolarMass != null) {
					MolarMass.ValueText = NumberHelper.ToString(solutionItem.MolarMass.Value);
				} else {
					MolarMass.ClearValueText();
				}
				if (solutionItem.DensityOfSolution != null) {
					DensityOfSolution.ValueText = NumberHelper.ToString(solutionItem.DensityOfSolution.Value);
				} else {
					DensityOfSolution.ClearValueText();
				}
				// The item stays editable only while it has no weighing result.
				IsEnabled = solutionItem.Result == null;
			}
		}

		/// <summary>
		/// Always reports that more parameters are available.
		/// </summary>
		protected override bool OnEvaluateAreMoreParametersAvailable() {
			return true;
		}

		/// <summary>
		/// Raises a change notification only when the value really changes, so repeated updates
		/// with the same value are silent.
		/// </summary>
		public bool IsEnabled {
			get { return _isEnabled; }
			private set {
				if (_isEnabled != value) {
					_isEnabled = value;
					OnPropertyChanged("IsEnabled");
				}
			}
		}

		/// <summary>
		/// Parses each field's text into a ValueWithPrecision and writes it to the current item;
		/// target weight goes through SetTargetWeightSolution rather than a property setter.
		/// </summary>
		protected override void OnSaveItemProperties() {
			using (new LockScope(ServiceLock.Instance)) {
				var solutionItem = (ISolutionItem) WeighingTaskApplicationFacade.CurrentItem;
				ValueWithPrecision targetWeightSolution = GetValueWithPrecision(TargetWeightSolution);
				solutionItem.SetTargetWeightSolution(targetWeightSolution);
				ValueWithPrecision targetConcentration = GetValueWithPrecision(TargetConcentration);
				solutionItem.TargetConcentration = targetConcentration;
				ValueWithPrecision purity = GetValueWithPrecision(Purity);
				solutionItem.Purity = purity;
				ValueWithPrecision molarMass = GetValueWithPrecision(MolarMass);
				solutionItem.MolarMass = molarMass;
				ValueWithPrecision densityOfSolution = GetValueWithPrecision(DensityOfSolution);
				solutionItem.DensityOfSolution = densityOfSolution;
				// The dilution factor is parsed as an integer and written whatever the solution
				// type.
				solutionItem.DilutionFactor = NumberHelper.ParseInt(DilutionFactor.ValueText);
			}
		}

		/// <summary>
		/// Writes the cached dates and, for Stock solutions only, the stock concentration unit text
		/// and parsed concentration; for other types the task's stock fields are left as they were.
		/// </summary>
		protected override void OnSaveToTask() {
			using (new LockScope(ServiceLock.Instance)) {
				var solutionTask = (ISolutionTask) WeighingTaskApplicationFacade.CurrentTask;
				solutionTask.ProductionDate = _productionDate;
				solutionTask.ExpiryDate = _expiryDate;
				var mySolutionMethod = (ISolutionMethod) CurrentMethod;
				if (mySolutionMethod.SolutionType == SolutionType.Stock) {
					solutionTask.StockSolutionConcentrationUnit = StockSolutionConcentrationUnit.ValueText;
					ValueWithPrecision stockSolutionConcentration = GetValueWithPrecision(StockSolutionConcentration);
					solutionTask.StockSolutionConcentration = stockSolutionConcentration;
				}
			}
		}

		/// <summary>
		/// Compares the current item's stored values with the values parsed from the fields and
		/// returns true when any pair differs.
		/// </summary>
		protected override bool OnEvaluateCurrentItemParameterChanges() {
			bool isChanging;
			using (new LockScope(ServiceLock.Instance)) {
				var solutionItem = (ISolutionItem) WeighingTaskApplicationFacade.CurrentItem;
				// Rebuilds the stored target weight as a ValueWithPrecision so it can be compared
				// with the parsed one by Object.Equals.
				ValueWithPrecision currentTargetWeightSolution = solutionItem.TargetWeightSolution == null ? null : ValueWithPrecision.Create(solutionItem.TargetWeightSolution.Value, solutionItem.TargetWeightSolution.Precision);
				ValueWithPrecision changedTargetWeightSolution = GetValueWithPrecision(TargetWeightSolution);
				ValueWithPrecision currentTargetConcentration = null;
				ValueWithPrecision changedTargetConcentration = null;
				int? currentDilutionFactor = null;
				int? changedDilutionFactor = null;
				var mySolutionMethod = (ISolutionMethod) CurrentMethod;
				// Only one of concentration and dilution factor is compared: for a Molar method
				// both dilution values stay null, and Object.Equals(null, null) is true, so that
				// pair never counts as a change; for other types the concentration pair stays null
				// instead.
				if (mySolutionMethod.SolutionType == SolutionType.Molar) {
					currentTargetConcentration = solutionItem.TargetConcentration;
					changedTargetConcentration = GetValueWithPrecision(TargetConcentration);
				} else {
					currentDilutionFactor = solutionItem.DilutionFactor;
					changedDilutionFactor = NumberHelper.ParseInt(DilutionFactor.ValueText);
				}
				ValueWithPrecision currentPurity = solutionItem.Purity;
				ValueWithPrecision changedPurity = GetValueWithPrecision(Purity);
				ValueWithPrecision currentMolarMass = solutionItem.MolarMass;
				ValueWithPrecision changedMolarMass = GetValueWithPrecision(MolarMass);
				ValueWithPrecision currentDensityOfSolution = solutionItem.DensityOfSolution;
				ValueWithPrecision changedDensityOfSolution = GetValueWithPrecision(DensityOfSolution);
				// Object.Equals returns true when both sides are null and otherwise calls the left
				// value's Equals, so an empty field matches a null model value only when parsing
				// empty text yields null.
				isChanging =
					!Object.Equals(currentTargetWeightSolution, changedTargetWeightSolution) ||
					!Object.Equals(currentTargetConcentration, changedTargetConcentration) ||
					!Object.Equals(currentDilutionFactor, changedDilutionFactor) ||
					!Object.Equals(currentPurity, changedPurity) ||
					!Object.Equals(currentMolarMass, changedMolarMass) ||
					!Object.Equals(currentDensityOfSolution, changedDensityOfSolution);
			}
			return isChanging;
		}

		/// <summary>
		/// Takes value and precision from the same text, so the number of decimals the user typed
		/// is carried into the model along with the value.
		/// </summary>
		private static ValueWithPrecision GetValueWithPrecision(TaskParameterViewModel parameterViewModel) {
			decimal? valueFromString = NumberHelper.ParseDecimal(parameterViewModel.ValueText);
			int? precisionFromString = NumberHelper.GetPrecision(parameterViewModel.ValueText);
			ValueWithPrecision valueWithPrecision = ValueWithPrecision.Create(valueFromString, precisionFromString);
			return valueWithPrecision;
		}

		/// <summary>
		/// Loads the dates into the cache fields and date texts, using an empty string when a date
		/// is missing, and loads the stock fields only for Stock solutions.
		/// </summary>
		protected override void OnUpdateCurrentTaskParameterValues() {
			using (new LockScope(ServiceLock.Instance)) {
				var solutionTask = (ISolutionTask) WeighingTaskApplicationFacade.CurrentTask;
				_expiryDate = solutionTask.ExpiryDate;
				ExpiryDate.ValueText = _expiryDate.HasValue ? _expiryDate.Value.ToDateString() : String.Empty;
				_productionDate = solutionTask.ProductionDate;
				ProductionDate.ValueText = _productionDate.HasValue ? _productionDate.Value.ToDateString() : String.Empty;
				var mySolutionMethod = (ISolutionMethod) CurrentMethod;
				if (mySolutionMethod.SolutionType == SolutionType.Stock) {
					StockSolutionConcentrationUnit.ValueText = solutionTask.StockSolutionConcentrationUnit;
					if (solutionTask.StockSolutionConcentration != null) {
						StockSolutionConcentration.ValueText = NumberHelper.ToString(solutionTask.StockSolutionConcentration.Value);
					} else {
						StockSolutionConcentration.ClearValueText();
					}
				}
			}
			// Raised after the lock scope ends, so that the getters, which open their own
			// LockScope, are read after this method's scope has closed.
			OnPropertyChanged("TargetWeightSolutionUnit");
			OnPropertyChanged("TargetWeightSolutionLabel");
			OnPropertyChanged("TargetConcentrationUnit");
			OnPropertyChanged("IsTargetConcentrationDefinable");
			OnPropertyChanged("IsDilutionFactorDefinable");
		}

		/// <summary>
		/// Sets task-level field states from the method's date modes and solution type; the global
		/// state passed in applies only where the method allows editing.
		/// </summary>
		protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState) {
			ParameterState itemState;
			ISolutionMethod mySolutionMethod;
			using (new LockScope(ServiceLock.Instance)) {
				// Checks every item of the task, not only the current one: once any item has a
				// result, the stock fields become NotEditable.
				bool itemHasBeenWeighed = WeighingTaskApplicationFacade.CurrentTask.Items.OfType<IWeighingResultItem>().Any(item => item.HasResult);
				itemState = itemHasBeenWeighed ? ParameterState.NotEditable : globalTaskParameterState;
				mySolutionMethod = (ISolutionMethod) CurrentMethod;
				// Production date: Off gives NotAvailable, Today gives the global state, and any
				// other mode gives NotEditable.
				if (mySolutionMethod.ProductionDateMode != PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ProductionMode.Off) {
					ProductionDate.UpdateState(mySolutionMethod.ProductionDateMode == PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ProductionMode.Today ? globalTaskParameterState : ParameterState.NotEditable);
				} else {
					ProductionDate.UpdateState(ParameterState.NotAvailable);
				}
				// Expiry date follows the same pattern, with Days as the only mode that gives the
				// global state.
				if (mySolutionMethod.ExpiryDateMode != PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ExpiryMode.Off) {
					ExpiryDate.UpdateState(mySolutionMethod.ExpiryDateMode == PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.ExpiryMode.Days ? globalTaskParameterState : ParameterState.NotEditable);
				} else {
					ExpiryDate.UpdateState(ParameterState.NotAvailable);
				}
				if (mySolutionMethod.SolutionType == SolutionType.Stock) {
					StockSolutionConcentrationUnit.UpdateState(itemState);
					StockSolutionConcentration.UpdateState(itemState);
				} else {
					StockSolutionConcentrationUnit.UpdateState(ParameterState.NotAvailable);
					StockSolutionConcentration.UpdateState(ParameterState.NotAvailable);
				}
			}
		}

		/// <summary>
		/// Hides molar mass, purity and density when the method disables them; only the
		/// concentration or dilution field matching the solution type is updated, so the other
		/// keeps whatever state it had before.
		/// </summary>
		protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState) {
			var mySolutionMethod = (ISolutionMethod) CurrentMethod;
			MolarMass.UpdateState(mySolutionMethod.IsMolarMassDefinable ? globalItemParameterState : ParameterState.NotAvailable);
			Purity.UpdateState(mySolutionMethod.IsPurityMandatory ? globalItemParameterState : ParameterState.NotAvailable);
			DensityOfSolution.UpdateState(mySolutionMethod.IsDensityOfSolutionDefinable ? globalItemParameterState : ParameterState.NotAvailable);
			TargetWeightSolution.UpdateState(globalItemParameterState);
			if (mySolutionMethod.SolutionType == SolutionType.Molar) {
				TargetConcentration.UpdateState(globalItemParameterState);
			} else {
				DilutionFactor.UpdateState(globalItemParameterState);
			}
			return;
		}

		/// <summary>
		/// Adds no extra important parameters beyond those of the base class.
		/// </summary>
		protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters() {
			return new Collection<TaskParameterViewModel>();
		}

		public TaskParameterViewModel TargetWeightSolution { get; private set; }
		public TaskParameterViewModel TargetConcentration { get; private set; }
		public TaskParameterViewModel DilutionFactor { get; private set; }
		public TaskParameterViewModel Purity { get; private set; }
		public TaskParameterViewModel MolarMass { get; private set; }
		public TaskParameterViewModel DensityOfSolution { get; private set; }
		public TaskParameterViewModel StockSolutionConcentrationUnit { get; private set; }
		public TaskParameterViewModel StockSolutionConcentration { get; private set; }
		public TaskParameterViewModel ProductionDate { get; private set; }
		public TaskParameterViewModel ExpiryDate { get; private set; }
		public ICommand ProductionDateCommand { get; private set; }
		public ICommand ExpiryDateCommand { get; private set; }

		/// <summary>
		/// The getters below read the current method inside their own lock scope, and they are
		/// refreshed through the notifications raised in OnUpdateCurrentTaskParameterValues.
		/// </summary>
		public string TargetWeightSolutionUnit {
			get {
				string targetWeightSolutionUnit;
				using (new LockScope(ServiceLock.Instance)) {
					var mySolutionMethod = (ISolutionMethod) CurrentMethod;
					targetWeightSolutionUnit = mySolutionMethod.TargetWeightSolutionUnit;
				}
				return targetWeightSolutionUnit;
			}
		}

		/// <summary>
		/// Volumetric methods show the translated volume label; all other unit types show the
		/// weight label.
		/// </summary>
		public string TargetWeightSolutionLabel {
			get {
				string targetWeightSolutionLabel;
				using (new LockScope(ServiceLock.Instance)) {
					var mySolutionMethod = (ISolutionMethod) CurrentMethod;
					targetWeightSolutionLabel = mySolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric ? BlUtilities.Localization.Translate("{TaskWorkScreenParametersSolutionTargetVolumeLabel}") : BlUtilities.Localization.Translate("{TaskWorkScreenParametersSolutionTargetWeightLabel}");
				}
				return targetWeightSolutionLabel;
			}
		}

		/// <summary>
		/// Picks the volumetric or the plain concentration unit by the method's unit type and
		/// translates it.
		/// </summary>
		public string TargetConcentrationUnit {
			get {
				string targetConcentrationUnit;
				using (new LockScope(ServiceLock.Instance)) {
					var mySolutionMethod = (ISolutionMethod) CurrentMethod;
					targetConcentrationUnit = mySolutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric ? MethodsValueTranslator.Translate(mySolutionMethod.VolumetricConcentrationUnit) : MethodsValueTranslator.Translate(mySolutionMethod.ConcentrationUnit);
				}
				return targetConcentrationUnit;
			}
		}

		public bool IsTargetConcentrationDefinable {
			get {
				bool isTargetConcentrationDefinable;
				using (new LockScope(ServiceLock.Instance)) {
					var mySolutionMethod = (ISolutionMethod) CurrentMethod;
					isTargetConcentrationDefinable = mySolutionMethod.IsTargetConcentrationDefinable;
				}
				return isTargetConcentrationDefinable;
			}
		}

		public bool IsDilutionFactorDefinable {
			get {
				bool isDilutionFactorDefinable;
				using (new LockScope(ServiceLock.Instance)) {
					var mySolutionMethod = (ISolutionMethod) CurrentMethod;
					isDilutionFactorDefinable = mySolutionMethod.IsDilutionFactorDefinable;
				}
				return isDilutionFactorDefinable;
			}
		}

		/// <summary>
		/// Opens the picker at the date stored on the task, not the cached field, so an unsaved
		/// pick is not the starting value.
		/// </summary>
		private void HandleProductionDateCommand() {
			DateTime? currentDate;
			using (new LockScope(ServiceLock.Instance)) {
				var solutionTask = (ISolutionTask) WeighingTaskApplicationFacade.CurrentTask;
				currentDate = solutionTask.ProductionDate;
			}
			_pickerService.ShowDatePicker(currentDate, Localization.Culture, Localization.Translate("{TaskWorkScreenParametersProductionDate}"), DatePickerOnProductionDatePicked, null);
		}

		/// <summary>
		/// Only an accepted, non-null pick updates the cache field and the text and then calls
		/// Save(); cancelled or empty picks change nothing, and the callback returns true in every
		/// case.
		/// </summary>
		private bool DatePickerOnProductionDatePicked(DateTime? picked, bool isInputAccepted) {
			if (isInputAccepted && picked.HasValue) {
				_productionDate = picked.Value;
				ProductionDate.ValueText = _productionDate.Value.ToDateString();
				Save();
				return true;
			}
			return true;
		}

		/// <summary>
		/// Same flow as the production date command, but for the task's expiry date.
		/// </summary>
		private void HandleExpiryDateCommand() {
			DateTime? currentDate;
			using (new LockScope(ServiceLock.Instance)) {
				var solutionTask = (ISolutionTask) WeighingTaskApplicationFacade.CurrentTask;
				currentDate = solutionTask.ExpiryDate;
			}
			_pickerService.ShowDatePicker(currentDate, Localization.Culture, Localization.Translate("{TaskWorkScreenParametersExpiryDate}"), DatePickerOnExpiryDatePicked, null);
		}

		/// <summary>
		/// Mirrors the production date callback for the expiry date.
		/// </summary>
		private bool DatePickerOnExpiryDatePicked(DateTime? picked, bool isInputAccepted) {
			if (isInputAccepted && picked.HasValue) {
				_expiryDate = picked.Value;
				ExpiryDate.ValueText = _expiryDate.Value.ToDateString();
				Save();
				return true;
			}
			return true;
		}

		/// <summary>
		/// Releases the base resources first, then disposes all ten nested parameter view models
		/// created in OnCreateNestedViewModels.
		/// </summary>
		protected override void ReleaseResources() {
			base.ReleaseResources(); // Releases parent resources.
			TargetWeightSolution.Dispose();
			TargetConcentration.Dispose();
			DilutionFactor.Dispose();
			Purity.Dispose();
			MolarMass.Dispose();
			DensityOfSolution.Dispose();
			ProductionDate.Dispose();
			ExpiryDate.Dispose();
			StockSolutionConcentrationUnit.Dispose();
			StockSolutionConcentration.Dispose();
		}
	}
}
