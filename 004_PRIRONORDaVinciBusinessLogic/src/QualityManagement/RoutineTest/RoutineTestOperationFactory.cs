/*
 * Builds routine test operations that all share the two services handed to Init. Create passes on
 * whatever Init stored, so Create calls made before Init pass null fields to RoutineTestOperation.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Creates the operations that execute routine tests.
    /// </summary>
    public class RoutineTestOperationFactory
    {
        private IRoutineTestService _routineTestService;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// Can be called again; it replaces both services for later Create calls.
        /// </summary>
        public void Init(IRoutineTestService routineTestService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            _routineTestService = ParameterHelper.ThrowIfNull(routineTestService, "routineTestService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
        }

        /// <summary>
        /// Each call builds a new operation; the method is virtual so a derived factory can return
        /// another IRoutineTestOperation.
        /// </summary>
        public virtual IRoutineTestOperation Create(BaseRoutineTest routineTest, RoutineTestTrigger trigger, CancelRoutineTestHandler cancelRoutineTestHandler)
        {
            return new RoutineTestOperation(routineTest, trigger, cancelRoutineTestHandler, _routineTestService, _weighingTaskApplicationFacade);
        }
    }
}
