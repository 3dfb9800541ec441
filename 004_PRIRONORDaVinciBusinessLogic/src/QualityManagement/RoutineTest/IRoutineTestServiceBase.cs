using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Summary description for RoutineTestServiceBase.
    /// </summary>
    public interface IRoutineTestServiceBase
    {
        /// <summary>
        /// Stops the current test if a test is running, migrating it from the test data transfer object
        /// <see cref="BaseRoutineTest"/> to the database-integrated test object <see cref="RoutineTest"/>.
        /// </summary>
        /// <param name="action">Specifies whether the test will be stopped or blocked.</param>
        /// <param name="stopDoneCallback">Callback invoked once the stopping is done.</param>
        void StopTest(RoutineTestStopAction action, AsyncCallback stopDoneCallback);

        /// <summary>
        /// Adds a <see cref="BaseRoutineTest" />.
        /// </summary>
        void AddTest(BaseRoutineTest test);

        /// <summary>
        /// Deletes a <see cref="BaseRoutineTest" />.
        /// </summary>
        void DeleteTest(BaseRoutineTest test);

        /// <summary>
        /// Reloads a <see cref="BaseRoutineTest" />.
        /// </summary>
        /// <remarks>
        /// The test instances is reloaded from the trace storage device by searching for the test with the same uri, if the provided test instance has a uri; otherwise the test with the id of the provided test instance will be searched.
        /// </remarks>
        BaseRoutineTest ReloadTest(BaseRoutineTest test);

        /// <summary>
        /// Gets the sequence of all existing test instances sorted by their name.
        /// </summary>
        IEnumerable<BaseRoutineTest> RoutineTests { get; }

        /// <summary>
        /// Gets the currently executing test instance.
        /// </summary>
        BaseRoutineTest ExecutingTest { get; }

        /// <summary>
        /// Filters the routine test data using the given configuration.
        /// </summary>
        /// <param name="configuration">The configuration of the filter.</param>
        /// <returns>A sequence of routine test data.</returns>
        IEnumerable<IRoutineTestData> FilterHistory(DataFilterConfiguration configuration);

        /// <summary>
        /// Gets all user ids of the users of all history routine test data items.
        /// </summary>
        IEnumerable<string> HistoryUserIds { get; }

        /// <summary>
        /// Imports the routine tests.
        /// </summary>
        /// <param name="tests">The routine tests to import.</param>
        void ImportRoutineTests(IEnumerable<BaseRoutineTest> tests);

        /// <summary>
        /// Determines whether the given test can be deleted.
        /// </summary>
        /// <param name="routineTest">The routine test to query.</param>
        /// <returns><c>true</c> if the test can be deleted; <c>false</c> otherwise.</returns>
        bool AllowDelete(BaseRoutineTest routineTest);

        /// <summary>
        /// Determines whether Routine Test can be configured.
        /// </summary>
        bool CanConfigureRoutineTest { get; }

        /// <summary>
        /// Determines whether any Routine Test is executable.
        /// </summary>
        bool CanExecuteRoutineTest { get; }

        /// <summary>
        /// Determines whether the repeatability test with dosing automation is configurable.
        /// </summary>
        /// <seealso cref="IsRepeatabilityTestWithDosingAutomationExecutable"/>
        bool IsRepeatabilityTestWithDosingAutomationConfigurable { get; }

        /// <summary>
        /// Determines whether the repeatability test with dosing automation is executable.
        /// </summary>
        /// <seealso cref="IsRepeatabilityTestWithDosingAutomationConfigurable"/>
        bool IsRepeatabilityTestWithDosingAutomationExecutable { get; }

        /// <summary>
        /// Determines whether the sensitivity test with built-in test weight is available.
        /// </summary>
        bool IsSensitivityTestWithBuiltInWeightAvailable { get; }

        /// <summary>
        /// Determines whether the eccentricity test is executable.
        /// </summary>
        bool IsEccentricityTestExecutable { get; }
    }
}
