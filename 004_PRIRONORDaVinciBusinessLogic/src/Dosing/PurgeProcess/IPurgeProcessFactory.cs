using PRIRONOR.DaVinci.Base.Process;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess
{
    /// <summary>
    /// Interface of factories with methods for creating purge processes.
    /// </summary>
    public interface IPurgeProcessFactory
    {
        /// <summary>
        /// Creates a purge process with purge time in milliseconds.
        /// </summary>
        /// <param name="purgeDurationInMilliseconds">Duration of purge process in milliseconds.</param>
        /// <param name="dosingHeadId">The dosing head identifier.</param>
        /// <returns>The purge process default.</returns>
        IProcess<PurgeProcessAbortReason, PurgeProcessStepIdentifier> CreatePurgeProcess(uint purgeDurationInMilliseconds, Guid dosingHeadId);
    }
}
