/*
 * Confirms whichever prompt is open in the GUI, as if the user had pressed its confirm action, and
 * reports whether one was found. Handle asks the navigation root for the active context of a
 * series of scopes in a fixed priority order: keyboard, message box, routine test completion
 * popup, date and time pickers, wizard selection, adjustment message box, then the adjustment and
 * routine test content scopes. The first scope with a matching context wins. Its view model is
 * cast to the expected type, and its confirm, step or complete command is executed with a null
 * parameter. When no scope matches, false is returned and nothing runs.
 */
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
    public class LabXAddResultHandler : ILabXAddResultHandler
    {
        private readonly INavigationRoot _navigationRoot;

        public LabXAddResultHandler(INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public bool Handle()
        {
            // Any non-empty keyboard context counts, whatever its key, because every keyboard view
            // model is handled through KeyboardViewModelBase.
            string activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.Keyboard);
            if (string.IsNullOrEmpty(activeContext) == false)
            {
                // The direct cast throws InvalidCastException if the view model registered for
                // this context is not a KeyboardViewModelBase.
                var viewModel = (KeyboardViewModelBase)_navigationRoot.GetContextViewModel(ScopeKeys.Keyboard, activeContext);
                viewModel.ConfirmCommand.Execute(null);
                return true;
            }

            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.MessageBox);
            // Only the plain MessageBox context is handled here; any other message box context
            // falls through to the later scopes.
            if (activeContext == ContextKeys.MessageBox)
            {
                var viewModel = (MessageBoxViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.MessageBox, ContextKeys.MessageBox);
                // Message boxes are confirmed through the command of their first workaction, not
                // through a ConfirmCommand.
                viewModel.Workaction1ViewModel.Command.Execute(null);
                return true;
            }

            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog);
            if (activeContext == ContextKeys.PopupRoutineTestCompletion)
            {
                var viewModel = (PopupRoutineTestCompletionViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.Dialog, ContextKeys.PopupRoutineTestCompletion);
                viewModel.ConfirmCommand.Execute(null);
                return true;
            }

            // picker views
            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.PickerScopeKey);
            // The picker scope is queried once, and its key is compared with both the date and the
            // time picker keys; any other picker key falls through.
            if (activeContext == ContextKeys.PickerDateContextKey)
            {
                var viewModel = (DatePickerViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.PickerScopeKey, activeContext);
                viewModel.ConfirmCommand.Execute(null);
                return true;
            }

            if (activeContext == ContextKeys.PickerTimeContextKey)
            {
                var viewModel = (TimePickerViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.PickerScopeKey, activeContext);
                viewModel.ConfirmCommand.Execute(null);
                return true;
            }

			activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.WizardSelection);
			if (string.IsNullOrEmpty(activeContext) == false)
			{
				var viewModel = ((WizardSelectionViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.WizardSelection, activeContext));
				viewModel.ConfirmCommand.Execute(null);
				return true;
			}

            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.AdjustmentMessageBox);
            if (activeContext == ContextKeys.MessageBox)
            {
                var viewModel = (MessageBoxViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.AdjustmentMessageBox, ContextKeys.MessageBox);
                viewModel.Workaction1ViewModel.Command.Execute(null);
                return true;
            }

            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.Adjustment);
            if (string.IsNullOrEmpty(activeContext) == false)
            {
                // The result comes from the view model type alone, so an active adjustment context
                // with an unsupported type returns false without trying the routine test scope.
                return HandleAdjustmentScope(activeContext);
            }

            activeContext = _navigationRoot.GetActiveContextKey(ScopeKeys.RoutineTestContent);
            if (string.IsNullOrEmpty(activeContext) == false)
            {
                return HandleRoutineTestScope(activeContext);
            }

            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private bool HandleAdjustmentScope(string context)
        {
            // The type tests run in order, and only the first matching type's command is executed;
            // any other type yields false.
            NavigatableViewModel viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.Adjustment, context);

            if (viewModel is AdjustmentCompletionViewModel)
            {
                ((AdjustmentCompletionViewModel)viewModel).ConfirmCommand.Execute(null);
                return true;
            }

            if (viewModel is WeightInputWizardViewModel)
            {
                ((WeightInputWizardViewModel)viewModel).ConfirmTestWeightCommand.Execute(null);
                return true;
            }

            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private bool HandleRoutineTestScope(string context)
        {
            // Zero, tare and weight step view models advance through ExecuteStepCommand, the
            // weight input wizard through ConfirmTestWeightCommand, and the success view model
            // finishes through CompleteTestCommand.
            NavigatableViewModel viewModel = _navigationRoot.GetContextViewModel(ScopeKeys.RoutineTestContent, context);

			if (viewModel is RoutineTestZeroStepViewModel)
			{
				((RoutineTestZeroStepViewModel)viewModel).ExecuteStepCommand.Execute(null);
				return true;
			}

            if (viewModel is WeightInputWizardViewModel)
            {
                ((WeightInputWizardViewModel)viewModel).ConfirmTestWeightCommand.Execute(null);
                return true;
            }

			if (viewModel is RoutineTestTareStepViewModel)
			{
				((RoutineTestTareStepViewModel)viewModel).ExecuteStepCommand.Execute(null);
				return true;
			}

            if (viewModel is RoutineTestSensitivityWeightStepViewModel)
            {
                ((RoutineTestSensitivityWeightStepViewModel)viewModel).ExecuteStepCommand.Execute(null);
                return true;
            }

            if (viewModel is RoutineTestRepeatabilityWeightStepViewModel)
            {
                ((RoutineTestRepeatabilityWeightStepViewModel)viewModel).ExecuteStepCommand.Execute(null);
                return true;
            }

            if (viewModel is RoutineTestEccentricityWeightStepViewModel)
            {
                ((RoutineTestEccentricityWeightStepViewModel)viewModel).ExecuteStepCommand.Execute(null);
                return true;
            }

			if (viewModel is RoutineTestSuccessViewModel)
			{
				((RoutineTestSuccessViewModel)viewModel).CompleteTestCommand.Execute(null);
				return true;
			}

            return false;
        }
    }
}
