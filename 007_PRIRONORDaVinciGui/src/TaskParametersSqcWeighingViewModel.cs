/*
 * Task parameter view model for SQC weighing tasks, plugged into the TaskParametersViewModel
 * hooks. It has no nested parameters, so most hooks do nothing. Saving passes the current task
 * straight back to the facade. The overflow checks count only the ID parameters.
 */
namespace PRIRONOR.DaVinci.Gui {
	using System.Collections.ObjectModel;

	using PRIRONOR.DaVinci.BusinessLogic.Methods;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

	public class TaskParametersSqcWeighingViewModel : TaskParametersViewModel {
		private static readonly ITypeDescriptor<TaskParametersSqcWeighingViewModel> TypeDescriptor;

		static TaskParametersSqcWeighingViewModel() {
			// Root
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TaskParametersSqcWeighingViewModel>();
			MapProperties(TypeDescriptor);
		}

		public TaskParametersSqcWeighingViewModel(IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
			ILocalization localization)
			: base(weighingTaskApplicationFacade, localization, TypeDescriptor) {
		}

		protected override void OnCreateNestedViewModels() {
		}

		protected override void OnSaveToTask() {
			// The cast throws InvalidCastException if the facade's current task is not an
			// ISqcWeighingTask; nothing else is written before the save.
			var sqcWeighingTask = (ISqcWeighingTask)WeighingTaskApplicationFacade.CurrentTask;
			WeighingTaskApplicationFacade.SaveChanges(sqcWeighingTask);
		}

		protected override void OnSaveItemProperties() {
		}

		protected override bool OnEvaluateCurrentItemParameterChanges() {
			return false;
		}

		protected override void OnUpdateAllParameterLabelTexts() {
		}

		protected override void OnUpdateCurrentTaskParameterStates(ParameterState globalTaskParameterState) {
		}

		protected override void OnUpdateCurrentItemParameterStates(ParameterState globalItemParameterState) {
		}

		protected override void OnUpdateCurrentTaskParameterValues() {
		}

		protected override void OnUpdateCurrentItemParameterValues() {
		}

		/// <summary>
		/// With no nested parameters, only the ID parameters count; for example, 5 ID parameters
		/// against a maximum of 4 visible returns true.
		/// </summary>
		protected override bool OnEvaluateAreMoreParametersAvailable() {
			var idVisibleParametersCount = EvaluateIdParametersCount();
			return idVisibleParametersCount > EvaluateMaxVisibleTaskParameterCount();
		}

		protected override int OnEvaluateImportantParametersCountForSmallDisplay() {
			return EvaluateIdParametersCount();
		}

		protected override Collection<TaskParameterViewModel> GetAdditionalImportantTaskParameters() {
			return new Collection<TaskParameterViewModel>();
		}
	}
}
