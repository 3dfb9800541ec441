namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Defines the properties and methods a functional test must support.
    /// </summary>
    public interface IFunctionalTest : INotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets the state of the test.
        /// </summary>
        FunctionalTestState State { get; }

        /// <summary>
        /// Gets the result of the test.
        /// </summary>
        FunctionalTestResult Result { get; }

        /// <summary>
        /// Gets or sets the steps of the test.
        /// </summary>
        IEnumerable<string> Steps { get; set; }

        /// <summary>
        /// Gets or sets the subsequent test.
        /// </summary>
        IFunctionalTest SubsequentTest { get; set; }

        /// <summary>
        /// Gets the current step.
        /// </summary>
        string CurrentStep { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the test.
        /// </summary>
        void Start();

        /// <summary>
        /// Starts the test without feedback.
        /// </summary>
        void StartWithoutFeedback();

        /// <summary>
        /// Moves to the next step.
        /// </summary>
        void NextStep();

        /// <summary>
        /// Cancels the test.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Cancels the test because the system is not ready.
        /// </summary>
        void CancelSystemNotReady();

        /// <summary>
        /// Fails the test.
        /// </summary>
        /// <param name="message">The failure message.</param>
        void Fail(string message);

        /// <summary>
        /// Passes the test.
        /// </summary>
        void Pass();

        /// <summary>
        /// Aborts the test.
        /// </summary>
        void Abort();

        #endregion
    }
}
