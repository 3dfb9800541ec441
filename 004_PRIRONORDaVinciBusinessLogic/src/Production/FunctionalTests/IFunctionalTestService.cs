namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Defines the properties and methods a functional test service must support.
    /// </summary>
    public interface IFunctionalTestService : INotifyPropertyChanged, IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets the current test.
        /// </summary>
        IFunctionalTest CurrentTest { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the given test.
        /// </summary>
        /// <param name="test">The test.</param>
        void StartTest(IFunctionalTest test);

        /// <summary>
        /// Cancels the current test.
        /// </summary>
        void CancelCurrentTest();

        #endregion
    }
}
