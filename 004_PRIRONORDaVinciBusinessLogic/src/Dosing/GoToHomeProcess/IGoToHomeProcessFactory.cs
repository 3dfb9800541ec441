using PRIRONOR.DaVinci.Base.Process;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    /// <summary>
    /// Interface of factories with methods for creating go to home processes.
    /// </summary>
    public interface IGoToHomeProcessFactory
    {
        /// <summary>
        /// Gets the reservation handlers.
        /// </summary>
        /// <returns>The reservation handlers</returns>
        ReservationHandlers CreateReservationHandlers();

        /// <summary>
        /// Creates a go to home process that cannot be cancelled
        /// </summary>
        /// <returns>The go to home process that cannot be cancelled</returns>
        IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateNotCancelableProcess();

        /// <summary>
        /// Creates a go to home process that cannot be cancelled with the given reservation handlers
        /// </summary>
        /// <param name="reservationHandlers">The reservation handlers, intended to have been created earlier</param>
        /// <returns>The go to home process that cannot be cancelled with the given reservation handlers</returns>
        IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateNotCancelableProcess(ReservationHandlers reservationHandlers);

        /// <summary>
        /// Creates a go to home process that can be cancelled
        /// </summary>
        /// <returns>The go to home process that can be cancelled</returns>
        IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateCancelableProcess();

        /// <summary>
        /// Creates a go to home process that can be cancelled with the given reservation handlers
        /// </summary>
        /// <param name="reservationHandlers">The reservation handlers, intended to have been created earlier</param>
        /// <returns>The go to home process that can be cancelled with the given reservation handlers</returns>
        IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateCancelableProcess(ReservationHandlers reservationHandlers);
    }
}
