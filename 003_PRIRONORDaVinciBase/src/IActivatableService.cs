namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Interface that should be implemented by all services that need to separate object creation from object activation (late binding scenario).
    /// </summary>
    public interface IActivatableService
    {
        /// <summary>
        /// Activates the service.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates the service.
        /// </summary>
        void Deactivate();
    }
}
