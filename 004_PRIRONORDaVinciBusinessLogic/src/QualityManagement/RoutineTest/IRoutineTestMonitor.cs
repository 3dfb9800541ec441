using System;
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Represents the contract for a handler of a routine test monitor.
    /// </summary>
    public interface IRoutineTestMonitor : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Starts the monitor that in turn starts its background monitoring.
        /// </summary>
        void Start();

        /// <summary>
        /// Shuts down the monitor.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Determines whether a reminder action is currently pending in some way.
        /// </summary>
        bool HasUnconfirmedReminder { get; }

        /// <summary>
        /// Determines whether automated routine tests are due and have not been started.
        /// </summary>
        bool HasDueRegularTest { get; }

        /// <summary>
        /// Determines whether automated routine tests for GWP are due and have not been started.
        /// </summary>
        bool HasDueGwpTest { get; }

        /// <summary>
        /// Determines whether automated routine tests have failed.
        /// </summary>
        bool HasFailedRegularTest { get; }

        /// <summary>
        /// Determines whether automated routine tests for GWP have failed.
        /// </summary>
        bool HasFailedGwpTest { get; }

        /// <summary>
        /// Determines whether routine tests for GWP have not been executed after power-on.
        /// </summary>
        bool HasNotExecutedGwpTest { get; }
    }
}
