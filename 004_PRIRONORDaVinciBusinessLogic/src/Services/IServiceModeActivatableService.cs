namespace PRIRONOR.DaVinci.BusinessLogic.Services
{
    /// <summary>
    /// Defines a service that can be activated for the service mode.
    /// </summary>
    public interface IServiceModeActivatableService
    {
        /// <summary>
        /// Activates the service for the service mode.
        /// </summary>
        void ActivateForServiceMode();
    }
}
