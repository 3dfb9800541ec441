using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.OperationController;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Represents operations which control the execution of <see cref="PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest.RoutineTestService" />.
    /// </summary>
    public interface IRoutineTestOperation : IOperation
    {
        /// <summary>
        /// Stops the test execution with the given <paramref name="stopAction"/>.
        /// </summary>
        /// <param name="stopAction"> Determines how to stop the routine test execution. Whether canceling or to retry with a new start.</param>
        /// <param name="onStopCallback">The on stop callback.</param>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop(RoutineTestStopAction stopAction, PRIRONOR.DaVinci.Base.Threading.AsyncCallback onStopCallback);
    }
}
