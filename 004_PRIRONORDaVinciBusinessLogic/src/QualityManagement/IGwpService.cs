namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

    /// <summary>
    /// Service which provides functionality that is needed to establish guide of weight handling (GWP) compatibility.
    /// </summary>
    public interface IGwpService
    {
        /// <summary>
        /// Enables the GWP approved mode.
        /// </summary>
        void EnableGwpApprovedMode();

        /// <summary>
        /// Enables the GWP approved mode using a specific <see cref="BaseRoutineTest" /> and <see cref="IToleranceProfile" />.
        /// </summary>
        /// <param name="routineTest">The routine test.</param>
        /// <param name="toleranceProfile">The tolerance profile.</param>
        void EnableGwpApprovedMode(BaseRoutineTest routineTest, IToleranceProfile toleranceProfile);

        /// <summary>
        /// Creates the GWP relevant <see cref="BaseRoutineTest" />.
        /// </summary>
        /// <returns>The GWP <see cref="BaseRoutineTest" />.</returns>
        BaseRoutineTest CreateGwpRelevantRoutineTest();

        /// <summary>
        /// Creates the GWP relevant <see cref="IToleranceProfile" /> that is set as the default profile.
        /// </summary>
        /// <returns>The GWP <see cref="IToleranceProfile" />.</returns>
        IToleranceProfile CreateGwpRelevantDefaultToleranceProfile();
    }
}
