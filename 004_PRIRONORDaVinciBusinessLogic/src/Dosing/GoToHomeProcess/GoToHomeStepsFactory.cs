/*
 * Creates the steps used by the go-home process. Each step is bound to the door automation, dosing
 * lift and dosing module services given at construction, and to the reservation provider supplied
 * per call. The two lift-move methods differ only in the final boolean passed to
 * MoveDosingLiftStep, which is true for the cancelable one.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    public class GoToHomeStepsFactory : IGoToHomeStepsFactory
    {
        private readonly IDoorAutomationService _doorAutomationService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IDosingModuleService _dosingModuleService;

        public GoToHomeStepsFactory(IDoorAutomationService doorAutomationService,
                                    IDosingLiftService dosingLiftService,
                                    IDosingModuleService dosingModuleService)
        {
            _doorAutomationService = ParameterHelper.ThrowIfNull(doorAutomationService, "doorAutomationService");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
        }

        /// <summary>
        /// movePosition is passed to the step unchanged; GoToHomeProcessFactory supplies 0.
        /// </summary>
        public IStep<GoToHomeProcessAbortReason> CreateCancelableMoveDosingLiftStep(IReservationProvider<Guid> dosingLiftReservationProvider,
                                                                                    int movePosition)
        {
            // Every call returns a new step, so steps built for different processes share only the
            // services.
            return new MoveDosingLiftStep(_doorAutomationService, _dosingLiftService,
                                          dosingLiftReservationProvider, movePosition, true);
        }

        public IStep<GoToHomeProcessAbortReason> CreateNotCancelableMoveDosingLiftStep(IReservationProvider<Guid> dosingLiftReservationProvider, int movePosition)
        {
            return new MoveDosingLiftStep(_doorAutomationService, _dosingLiftService, dosingLiftReservationProvider, movePosition, false);
        }

        public IStep<GoToHomeProcessAbortReason> CreateDecoupleDosingHeadStep(IReservationProvider<Guid> dosingModuleReservationProvider)
        {
            // The decouple step uses only the dosing module service. The door automation and lift
            // services go only to the move steps.
            return new DecoupleDosingHeadStep(_dosingModuleService, dosingModuleReservationProvider);
        }
    }
}
