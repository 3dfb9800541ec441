using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    /// <summary>
    /// Interface of factories with methods for creating go to home steps.
    /// </summary>
    public interface IGoToHomeStepsFactory
    {
        /// <summary>
        /// Creates a cancelable move dosing lift step.
        /// </summary>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="movePosition">Target position for dosing lift movement.</param>
        /// <returns>The step instance.</returns>
        IStep<GoToHomeProcessAbortReason> CreateCancelableMoveDosingLiftStep(IReservationProvider<Guid> dosingLiftReservationProvider, int movePosition);

        /// <summary>
        /// Creates a not cancelable move dosing lift step.
        /// </summary>
        /// <param name="dosingLiftReservationProvider">Reservation provider for dosing lift.</param>
        /// <param name="movePosition">Target position for dosing lift movement.</param>
        /// <returns>The step instance.</returns>
        IStep<GoToHomeProcessAbortReason> CreateNotCancelableMoveDosingLiftStep(IReservationProvider<Guid> dosingLiftReservationProvider, int movePosition);

        /// <summary>
        /// Creates decouple dosing head step.
        /// </summary>
        /// <param name="dosingModuleReservationProvider">Reservation provider for dosing module.</param>
        /// <returns>The step instance.</returns>
        IStep<GoToHomeProcessAbortReason> CreateDecoupleDosingHeadStep(IReservationProvider<Guid> dosingModuleReservationProvider);
    }
}
