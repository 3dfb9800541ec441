/*
 * Shows the translated method name of the weighing facade's current task as the header's second
 * line. A switch of the current task and a property change of the current tasks both trigger the
 * same refresh, which reads the task under the service lock. When there is no task, or it is
 * disposed, Line2 keeps its previous text. Dispose detaches both handlers before calling the base.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
	internal class TaskStateComputation : PropertyComputationBase
	{
		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

		public TaskStateComputation(PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IWorker worker)
			: base(propertyComputationBaseConfiguration, worker)
		{
			// This throws on null, so the facade is always set and subscribed once the constructor
			// completes.
			_weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");

			_weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadePropertyChanged;
			_weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadePropertyChanged;

			UpdateLine2();
		}

		private void UpdateLine2()
		{
			if ((CurrentTask == null) || CurrentTask.IsDisposed)
			{
				return;
			}

			Line2 = LocalizationHelper.Translate(CurrentTask.Method.MethodName);
		}

		protected override void Dispose(bool disposing)
		{
			if (_weighingTaskApplicationFacade != null)
			{
				_weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadePropertyChanged;
				_weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadePropertyChanged;
			}

			base.Dispose(disposing);
		}

		protected override void OnUpdateProperties()
		{
			UpdateLine2();
		}
		
		private IWeighingTask CurrentTask
		{
			get
			{
				IWeighingTask currentTask;

				// Only the read of CurrentTask is locked; the task's Method and IsDisposed are
				// then used outside the lock.
				using (new Base.Threading.LockScope(Base.Threading.ServiceLock.Instance))
				{
					currentTask = _weighingTaskApplicationFacade.CurrentTask;
				}

				return currentTask;
			}
		}

		private void OnWeighingTaskApplicationFacadePropertyChanged(object sender, EventArgs eventArgs)
		{
			UpdateLine2();
		}
	}
}
