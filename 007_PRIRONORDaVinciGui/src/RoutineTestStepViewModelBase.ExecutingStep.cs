using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.Gui
{
	public abstract partial class RoutineTestStepViewModelBase<T>
	{
		/// <summary>
		/// Reads the executing step of the executing test (a step of another type than T counts as
		/// none), moves the property changed subscription to it and tells the derived screen when
		/// the step changed. The executability is refreshed in every case, and the test can be
		/// completed once no step is left. Runs on the GUI thread inside the service lock.
		/// </summary>
		void UpdateExecutingStep()
		{
			T newStep = _executingRoutineTest != null ? _executingRoutineTest.ExecutingStep as T : null;
			IsCompleteButtonVisible = _executingRoutineTest != null && _executingRoutineTest.ExecutingStep == null;

			if (ReferenceEquals(newStep, _executingRoutineTestStep))
			{
				UpdateIsStepExecutable();
				return;
			}

			if (_executingRoutineTestStep != null)
			{
				_executingRoutineTestStep.PropertyChanged -= ExecutingRoutineTestStepOnPropertyChanged;
			}

			_executingRoutineTestStep = newStep;

			if (_executingRoutineTestStep != null)
			{
				_executingRoutineTestStep.PropertyChanged += ExecutingRoutineTestStepOnPropertyChanged;
			}

			OnExecutingStepChanged(_executingRoutineTestStep);
			UpdateIsStepExecutable();
		}
	}
}
