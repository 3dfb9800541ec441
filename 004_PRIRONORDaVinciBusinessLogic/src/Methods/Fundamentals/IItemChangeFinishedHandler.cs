namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Interface for handling finished item changes.
    /// </summary>
    public interface IItemChangeFinishedHandler
    {
        /// <summary>
        /// Called when an item change has finished.
        /// </summary>
        void HandleItemChangeFinished();
    }
}
