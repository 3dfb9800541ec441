/*
 * Defines a weighing task with results and statistics that can cancel its current item, excluding
 * it when it already has a result.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;

    public interface IDensityDeterminationTask : IWeighingTaskWithResults, ITaskStatisticsProvider
    {
        void CancelCurrentItemAndExcludeIfHasAlreadyResult();
    }
}
