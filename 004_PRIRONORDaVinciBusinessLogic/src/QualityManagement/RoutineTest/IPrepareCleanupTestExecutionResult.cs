using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Represents the result of the prepare/cleanup test execution.
    /// </summary>
    public interface IPrepareCleanupTestExecutionResult
    {
        /// <summary>
        /// Gets the head coupling result in case of failure;
        /// null otherwise.
        /// </summary>
        CouplingResult? HeadCouplingFailure { get; }

        /// <summary>
        /// Gets the <see cref="SampleChangerStatus"/> in case of failure;
        /// null otherwise.
        /// </summary>
        SampleChangerStatus? SampleChangerStatusFailure { get; }

        /// <summary>
        /// Gets the <see cref="SampleChangerMoveResult"/> in case of failure;
        /// null otherwise.
        /// </summary>
        SampleChangerMoveResult? SampleChangerMoveFailure { get; }

        /// <summary>
        /// Gets the <see cref="DosingLiftResult"/> in case of failure;
        /// null otherwise.
        /// </summary>
        DosingLiftResult? DosingLiftFailure { get; }

        /// <summary>
        /// Gets the first SpectraException or null if there is none.
        /// </summary>
        SpectraException FirstSpectraException { get; }

        /// <summary>
        /// Gets value indicating whether the prepare/cleanup process failed.
        /// </summary>
        bool HasAnyFailure { get; }
    }
}
