using System;
using System.Collections.Generic;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Summary description for RoutineTestService.
    /// </summary>
    public interface IRoutineTestService : IRoutineTestServiceBase, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Is fired after a <see cref="BaseRoutineTest"/> has been queued.
        /// </summary>
        event EventHandler<QueuedRoutineTestEventArgs> RoutineTestQueued;

        /// <summary>
        /// Is fired after a queued <see cref="BaseRoutineTest"/> has been removed.
        /// </summary>
        event EventHandler<QueuedRoutineTestEventArgs> QueuedRoutineTestRemoved;

        /// <summary>
        /// Queues the given <see cref="BaseRoutineTest" />.
        /// </summary>
        void QueueTest(BaseRoutineTest test);

        /// <summary>
        /// Removes a queued test.
        /// </summary>
        bool RemoveQueuedTest(BaseRoutineTest test);

        /// <summary>
        /// Gets the queued test.
        /// </summary>
        IEnumerable<BaseRoutineTest> QueuedTests { get; }

        /// <summary>
        /// Starts the test with the given <paramref name="trigger"/>.
        /// </summary>
        /// <param name="test">The test to be started.</param>
        /// <param name="trigger">Specifies who is intent to start the test.</param>
        /// <returns>True, if executing has been started</returns>
        bool StartTest(BaseRoutineTest test, RoutineTestTrigger trigger);

        /// <summary>
        /// Aborts current, or queued powder dosing test execution due to detected dosing head removal.
        /// </summary>
        void AbortPowderDosingTestDueToHeadRemove();
    }
}
