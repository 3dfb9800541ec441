/*
 * Base for the XU production commands that run a functional test and can be cancelled. Subclasses
 * build a FunctionalTest and pass it to StartFunctionalTest, which records it as the current test,
 * subscribes to its PropertyChanged and starts it through IFunctionalTestService. The current test
 * field is guarded by _lock. It is cleared, and its handler removed, once the test reports the
 * Terminated state or another test replaces it.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
	public abstract class XUFunctionalTestBaseAction : ICancelableSicsCommandAction
	{
		#region Constants and Fields

		private readonly object _lock = new object();

		private readonly IFunctionalTestService _functionalTestService;
		private FunctionalTest _functionalTest;

		#endregion

		#region Constructors and Destructors

		protected XUFunctionalTestBaseAction(IFunctionalTestService functionalTestService, SicsCommandDescriptor descriptor)
		{
			_functionalTestService = functionalTestService;
			Descriptor = descriptor;
		}

		#endregion

		#region Public Properties

		public SicsCommandDescriptor Descriptor { get; private set; }

		#endregion

		#region Public Methods and Operators

		public void RequestCancel(Action cancelCompletedCallback)
		{
			bool hasFunctionalTest;
			lock (_lock)
			{
				// Only a test that exists and has not terminated causes a cancel request. The
				// service call is made after the lock is released.
				hasFunctionalTest = _functionalTest != null && _functionalTest.State != FunctionalTestState.Terminated;
			}

			if (hasFunctionalTest)
			{
				_functionalTestService.CancelCurrentTest();
			}

			// The callback is reached whether or not a cancel was requested.
			cancelCompletedCallback.WhenNotNull(a => a());
		}

		#endregion

		#region Methods

		protected void StartFunctionalTest(FunctionalTest test)
		{
			lock (_lock)
			{
				// Replacing a test first unsubscribes the previous one, so a late State change
				// from it no longer reaches this action.
				ReleaseCurrentFunctionalTest();
				_functionalTest = test;
				_functionalTest.PropertyChanged += FunctionalTestOnPropertyChanged;
			}

			// The lock is held only while the field is swapped; the test is started after it is
			// released.
			_functionalTestService.StartTest(_functionalTest);
		}

		private void FunctionalTestOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			if (propertyChangedEventArgs.PropertyName == "State")
			{
				lock (_lock)
				{
					// The current test is re-read under the lock rather than taken from sender.
					if (_functionalTest != null && _functionalTest.State == FunctionalTestState.Terminated)
					{
						ReleaseCurrentFunctionalTest();
					}
				}
			}
		}

		private void ReleaseCurrentFunctionalTest()
		{
			if (_functionalTest == null)
			{
				return;
			}

			_functionalTest.PropertyChanged -= FunctionalTestOnPropertyChanged;
			_functionalTest = null;
		}

		#endregion

		#region Public Methods

		public abstract void Execute(SicsCommand command, CommandSender responseSender);

		#endregion
	}
}
