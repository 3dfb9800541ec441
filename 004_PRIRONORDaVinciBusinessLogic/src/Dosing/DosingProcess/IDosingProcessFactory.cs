using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a process factory for the dosing process.
    /// </summary>
    public interface IDosingProcessFactory
    {
        /// <summary>
        /// Creates reservation handlers for the dosing processes of a certain dosing head type.
        /// </summary>
        /// <param name="dosingHeadType">Type of the dosing head.</param>
        /// <param name="dosingHeadId">The dosing head id.</param>
        /// <returns>The reservation handlers.</returns>
        ReservationHandlers CreateReservationHandlers(DosingHeadType dosingHeadType, Guid dosingHeadId);

        /// <summary>
        /// Creates a dosing process.
        /// </summary>
        /// <param name="processParameters">The process parameters.</param>
        /// <returns>The process instance.</returns>
        IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> CreateDosingProcess(DosingProcessParameters processParameters);
    }
}
