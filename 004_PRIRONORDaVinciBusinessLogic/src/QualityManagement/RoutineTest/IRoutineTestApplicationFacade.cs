using System;

using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.ExternalSystemCommunication.ApplicationFacade;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Service to access all properties of a RoutineTest by ExternalId GUID. 
    /// </summary>
    public interface IRoutineTestApplicationFacade : IRoutineTestServiceBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the handler to cancel a routine test.
        /// </summary>
        CancelRoutineTestHandler CancelRoutineTestHandler { get; set; }

        /// <summary>
        /// Is fired when the test running state has changed.
        /// </summary>
        event EventHandler<IsTestRunningStateChangedEventArgs> IsTestRunningStateChanged;

        /// <summary>
        /// Starts the power dosing test.
        /// </summary>
        /// <param name="test">The test to be started.</param>
        /// <param name="trigger">Specifies who is intent to start the test.</param>
        /// <param name="forceCancel">True, if another test should be forced to cancel.</param>
        /// <param name="startedCallback">Is invoked after the test has been started.</param>
        void StartTest(BaseRoutineTest test, RoutineTestTrigger trigger, bool forceCancel, Action<bool> startedCallback);
    }
}
