/*
 * Task parameter view model for titration, adding per-item Density and Factor parameters to the
 * TaskParametersViewModel hooks. Each is validated only when the current titration method marks it
 * mandatory, and it is hidden otherwise. Change evaluation parses both value texts and caches the
 * results, which OnSaveItemProperties then writes to the current item. Reads and writes of the
 * item happen inside a ServiceLock scope.
 */
namespace PRIRONOR.DaVinci.Gui {
	using System.Collections.ObjectModel;

	using PRIRONOR.DaVinci.BusinessLogic.Methods;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
	using PRIRONOR.DaVinci.Base.Helpers;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.DaVinci.Base.Threading;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

	public class TaskParametersTitrationViewModel : TaskParametersViewModel {
		private static readonly ITypeDescriptor<TaskParametersTitrationViewModel> TypeDescriptor;

		/// <summary>
		/// Filled by OnEvaluateCurrentItemParameterChanges and written to the item by
		/// OnSaveItemProperties, so the save writes whatever the most recent evaluation parsed.
		/// </summary>
		private decimal? _newDensity;
		private decimal? _newFactor;

		static TaskParametersTitrationViewModel() {
			// Root
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TaskParametersTitrationViewModel>();
			MapProperties(TypeDescriptor);
			TypeDescriptor.MapProperty(nameof(Density), vm => vm.Density);
			TypeDescriptor.MapProperty(nameof(Factor), vm => vm.Factor);
		}

		public TaskParametersTitrationViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
			ILocalization localization)
			: base(weighingTaskApplicationFacade, localization, TypeDescriptor) {
			// Registers GUI validators under the text box keys, alongside the ones each nested
			// parameter registers under "TaskParameters".
			RegisterValidator("DensityTextBox", GuiValidationHelper.ValidateTitrationDensity);
			RegisterValidator("FactorTextBox", GuiValidationHelper.ValidateTitrationFactor);
		}

		#region Nested View Models

		public TaskParameterViewModel Density { get; private set; }

		public TaskParameterViewModel Factor { get; private set; }

		protected override void OnCreateNestedViewModels() {
			// Any text is valid when the method does not require density; otherwise it is valid
			// only when MethodsValidation returns null or an empty message. CurrentMethod is read
			// on each validation, not at creation.
			Density = new TaskParameterViewModel(
				value => !((ITitrationMethod)CurrentMethod).IsDensityMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateTitrationDensity(value)),
				GuiValidationHelper.ValidateTitrationDensity);
			Factor = new TaskParameterViewModel(
				value => !((ITitrationMethod)CurrentMethod).IsFactorMandatory || string.IsNullOrEmpty(MethodsValidation.ValidateTitrationFactor(value)),
				GuiValidationHelper.ValidateTitrationFactor);
		}

		#endregion

		protected override void OnSaveToTask() {
			// Empty since there are no editable values in titration task.
		}

		/// <summary>
		/// Writes the cached parsed values, so null is stored for a value that was empty when last
		/// evaluated.
		/// </summary>
		protected override void OnSaveItemProperties() {
			using(new LockScope(ServiceLock.Instance)) {
				var titrationItem = (ITitrationItem)WeighingTaskApplicationFacade.CurrentItem;
				titrationItem.Density = _newDensity;
				titrationItem.Factor = _newFactor;
			}
		}

		protected override bool OnEvaluateCurrentItemParameterChanges() {
			using(new LockScope(ServiceLock.Instance)) {
				var titrationItem = (ITitrationItem)WeighingTaskApplicationFacade.CurrentItem;

				var currentDensity = titrationItem.Density;
				var currentFactor = titrationItem.Factor;

				// The parsed values are cached in fields here so a following save can reuse them
				// without parsing again.
				_newDensity = NumberHelper.ParseDecimal(Density.ValueText);
				_newFactor = NumberHelper.ParseDecimal(Factor.ValueText);

				// Nullable comparison treats two nulls as equal, so with stored density null and
				// empty text nothing counts as changed, while null against 1.2 does.
				return currentDensity != _newDensity || currentFactor != _newFactor;
			}
		}

		protected override void OnUpdateAllParameterLabelTexts() {
		}

		protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState) {
		}

		protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState) {
			var titrationMethod = (ITitrationMethod)CurrentMethod;

			// A non-mandatory parameter is always hidden, whatever global state the base class
			// passes in.
			Density.UpdateState(titrationMethod.IsDensityMandatory
				? globalItemParameterState
				: ParameterState.NotAvailable);

			Factor.UpdateState(titrationMethod.IsFactorMandatory
				? globalItemParameterState
				: ParameterState.NotAvailable);
		}

		protected override void OnUpdateCurrentTaskParameterValues() {
		}

		protected override void OnUpdateCurrentItemParameterValues() {
			using(new LockScope(ServiceLock.Instance)) {
				var titrationItem = (ITitrationItem)WeighingTaskApplicationFacade.CurrentItem;
				Density.ValueText = NumberHelper.ToString(titrationItem.Density);
				Factor.ValueText = NumberHelper.ToString(titrationItem.Factor);
			}
		}

		/// <summary>
		/// Visible nested parameters add to the ID count; for example 3 ID parameters plus both
		/// shown gives 5, which against a maximum of 4 returns true.
		/// </summary>
		protected override bool OnEvaluateAreMoreParametersAvailable() {
			var idVisibleParametersCount = EvaluateIdParametersCount();

			if(Density.IsShown) {
				idVisibleParametersCount++;
			}
			if(Factor.IsShown) {
				idVisibleParametersCount++;
			}

			return idVisibleParametersCount > EvaluateMaxVisibleTaskParameterCount();
		}

		protected override int OnEvaluateImportantParametersCountForSmallDisplay() {
			return EvaluateIdParametersCount();
		}

		protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters() {
			return new Collection<TaskParameterViewModel>();
		}

		/// <summary>
		/// The null checks allow release before OnCreateNestedViewModels has created the nested
		/// view models.
		/// </summary>
		protected override void ReleaseResources() {
			base.ReleaseResources();
			if(Density != null) {
				Density.Dispose();
			}
			if(Factor != null) {
				Factor.Dispose();
			}
		}
	}
}
