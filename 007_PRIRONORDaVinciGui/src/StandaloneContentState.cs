/*
 * Standalone content states; Error is 0 and thus the default value, while None comes last.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum StandaloneContentState {
        Error,
        Login,
        ElevatedLogin,
        ExternalAdjustment,
        InternalAdjustment,
        Service,
        ServiceTransition,
        RoutineTest,
        UnattendedRoutineTest,
        Task,
        None
    }
}
