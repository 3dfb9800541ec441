using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Handler for batch statistics resets. Validator/Handler Combination;
    /// </summary>
    public class BatchStatisticsResetHandler : IBatchStatisticsResetHandler
    {
        /// <summary>
        /// Statistics are reset only after the user confirms; the validator first blocks the reset
        /// while the matching weighing task still has results.
        /// </summary>
        private readonly IBatchStatisticsService _batchStatisticsService;
        private readonly ILocalization _localization;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IMethodChangePreventionValidator _validator;

        public BatchStatisticsResetHandler(IBatchStatisticsService batchStatisticsService, ILocalization localization, IMessageBoxGuiService messageBoxGuiService, IMethodChangePreventionValidator validator)
        {
            _batchStatisticsService = batchStatisticsService;
            _localization = localization;
            _messageBoxGuiService = messageBoxGuiService;
            _validator = validator;
        }

        /// <summary>
        /// Resets the batch statistics or inform user if weighing task has to be completed and user keeps the statistic data unchanged
        /// </summary>
        /// <param name="identifier">Identifier for the batch statistic</param>        
        /// <param name="methodGroup">Id of the methodgroup, which is used to identify the preselection data.</param>
        /// <param name="batchName">Name of the batch statistic</param>
        public void ResetBatchStatisticsOrInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier identifier, long? methodGroup, string batchName)
        {
            // The validator returns true when it has already warned the user, so the result is
            // negated: the confirmation dialog only opens when no task results are pending.
            var validationSuccess = !_validator.CheckAndInformUserIfTaskHasToBeCompleted(identifier, methodGroup);
            if (validationSuccess && methodGroup.HasValue)
            {
                // Reached only when the validator returned false and a method group is given;
                // without a method group there is no statistic to reset.
                ResetBatchStastistics(identifier, methodGroup.Value, batchName);
            }
        }

        private void ResetBatchStastistics(BatchStatisticsIdentifier identifier, long methodGroup, string batchName)
        {
            _messageBoxGuiService.ShowSmallMessageBox(
                _localization.Translate("{PopupTaskResetStatisticsTitle}"),
                "restore_titlebar_re",
                Workaction.Accept,
                Workaction.Cancel,
                new List<TextArea>
                {
                    new TextArea(new TextElement(_localization.Translate("{PopupTaskResetStatisticsMessage}", batchName), 1, TextStyle.Normal))
                },
                workaction =>
                {
                    // Cancel or any other work action leaves the statistics unchanged.
                    if(workaction == Workaction.Accept)
                    {
                        // The reset runs in the dialog callback, so it takes the shared service
                        // lock like the other accesses to the services.
                        using (new LockScope(ServiceLock.Instance))
                        {
                            // Preselection maps to batch 1; every other identifier, including
                            // Fundamental, resets batch 2.
                            if (identifier == BatchStatisticsIdentifier.Preselection)
                            {
                                _batchStatisticsService.ResetBatch1StatisticOfMethod(methodGroup);
                            }
                            else
                            {
                                _batchStatisticsService.ResetBatch2StatisticOfMethod(methodGroup);
                            }
                        }
                    }
                });
        }

    }
}
