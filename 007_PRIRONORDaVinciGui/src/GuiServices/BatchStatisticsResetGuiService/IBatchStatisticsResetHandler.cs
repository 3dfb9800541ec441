using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;

namespace PRIRONOR.DaVinci.Gui.GuiServices.BatchStatisticsResetGuiService
{
    /// <summary>
    /// Batch statistics reset handler
    /// </summary>
    public interface IBatchStatisticsResetHandler
    {
        /// <summary>
        /// Reset batch statistics
        /// </summary>
        /// <param name="identifier">identifier</param>
        /// <param name="methodGroup">method group id</param>
        /// <param name="batchName">batch name</param>
        void ResetBatchStatisticsOrInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier identifier, long? methodGroup, string batchName);
    }
}
