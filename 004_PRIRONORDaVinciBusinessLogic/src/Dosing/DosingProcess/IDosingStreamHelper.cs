namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a service for stream handling in dosing use-cases.
    /// </summary>
    public interface IDosingStreamHelper
    {
        /// <summary>
        /// Starts the dosing stream if necessary.
        /// </summary>
        void StartDosingStreamIfNecessary();

        /// <summary>
        /// Stops the dosing stream if necessary.
        /// </summary>
        void StopDosingStreamIfNecessary();
    }
}
