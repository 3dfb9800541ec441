/*
 * Keeps the header's second line showing the name of the routine test that the routine test
 * service is running, or empty when none runs. It listens to the service for ExecutingTest
 * changes, then moves its Name subscription from the previous test object to the new one, so at
 * most one test object is observed at a time. Both handlers refresh Line2, as does
 * OnUpdateProperties when the base asks for an update. If the service is missing, the error is
 * logged and nothing is subscribed, which leaves Line2 at its initial value.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Array = System.Array;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
	internal class RoutineTestStateComputation : PropertyComputationBase
	{
		private readonly IRoutineTestService _routineTestService;
		/// <summary>
		/// The last test read from the service; the Name handler is attached to exactly this
		/// object, so the field may only be replaced between the unsubscribe and subscribe calls.
		/// </summary>
		private BaseRoutineTest _executingRoutineTest;

		public RoutineTestStateComputation(PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, IRoutineTestService routineTestService, IWorker worker)
			: base(propertyComputationBaseConfiguration, worker)
		{

			_routineTestService = routineTestService;

			if (_routineTestService == null)
			{
				Log.Error("The RoutineTestService does not exist. Check the quality services could be started in DaVinciBusinessLogic.");
				// Returning here skips every subscription; Dispose guards its unsubscribe calls
				// with the same null check.
				return;
			}

			RegisterRoutineTestServiceEvents();
			UpdateLine2();
		}

		private void UpdateLine2()
		{
			Line2 = _executingRoutineTest != null ? _executingRoutineTest.Name : string.Empty;
		}

		protected override void OnUpdateProperties()
		{
			UpdateLine2();
		}

		protected override void Dispose(bool disposing)
		{
			if (_routineTestService != null)
			{
				UnregisterRoutineTestServiceEvents();
				UnregisterExecutingRoutineTestPropertyChangeEvents();
			}

			// now call base (below operations are "higher level" compared to the injected routine test service)
			base.Dispose(disposing);
		}

		private void RegisterRoutineTestServiceEvents()
		{
			_routineTestService.PropertyChanged += OnRoutineTestServicePropertyChanged;
		}

		private void RegisterExecutingRoutineTestPropertyChangeEvents()
		{
			if (_executingRoutineTest != null)
			{
				_executingRoutineTest.PropertyChanged += OnExecutingRoutineTestPropertyChanged;
			}
		}

		private void UnregisterRoutineTestServiceEvents()
		{
			_routineTestService.PropertyChanged -= OnRoutineTestServicePropertyChanged;
		}

		private void UnregisterExecutingRoutineTestPropertyChangeEvents()
		{
			if (_executingRoutineTest != null)
			{
				_executingRoutineTest.PropertyChanged -= OnExecutingRoutineTestPropertyChanged;
			}
		}

		private void OnRoutineTestServicePropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// A null or empty property name means all properties changed, so it is handled like an
			// ExecutingTest change.
			if (propertyChangedEventArgs.PropertyName != "ExecutingTest" && !string.IsNullOrEmpty(propertyChangedEventArgs.PropertyName))
			{
				return;
			}

			// Detach from the old test before the field is overwritten; otherwise its handler
			// could no longer be removed, and renaming that test would still update Line2.
			UnregisterExecutingRoutineTestPropertyChangeEvents();

			using (new Base.Threading.LockScope(Base.Threading.ServiceLock.Instance))
			{
				_executingRoutineTest = _routineTestService.ExecutingTest;
			}

			RegisterExecutingRoutineTestPropertyChangeEvents();
			UpdateLine2();
		}

		private void OnExecutingRoutineTestPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName != "Name" && !string.IsNullOrEmpty(propertyChangedEventArgs.PropertyName))
			{
				return;
			}

			UpdateLine2();
		}
	}
}
