using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Validates
    /// </summary>
    public class MethodChangePreventionValidator : IMethodChangePreventionValidator
    {
        /// <summary>
        /// One instance is either a modify validator or a delete validator, fixed at construction
        /// through the two factory methods.
        /// </summary>
        private readonly IWeighingTaskServiceBase _weighingTaskService;
        private readonly IBatchStatisticsService _batchStatisticsService;
        private readonly ILocalization _localization;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        /// <summary>
        /// When true, the delete texts are shown and the task-results check is skipped.
        /// </summary>
        private readonly bool _isDeleteOperation;

        /// <summary>
        /// Private, so callers must choose the modify or delete variant through a factory.
        /// </summary>
        private MethodChangePreventionValidator(
            IWeighingTaskServiceBase weighingTaskService,
            IBatchStatisticsService batchStatisticsService,
            ILocalization localization,
            IMessageBoxGuiService messageBoxGuiService,
            bool isDeleteOperation)
        {
            _weighingTaskService = weighingTaskService;
            _batchStatisticsService = batchStatisticsService;
            _localization = localization;
            _messageBoxGuiService = messageBoxGuiService;
            _isDeleteOperation = isDeleteOperation;
        }

        /// <summary>
        /// Creates a validator which can check a prevents method changes which are not allowed if the weighing task contains any weighing results and/or statistic data is not empty.
        /// </summary>
        /// <param name="weighingTaskService">Weighing task service to request the current task.</param>
        /// <param name="batchStatisticsService">Service to request the statistics data.</param>
        /// <param name="localization">Service for translations.</param>
        /// <param name="messageBoxGuiService">Service for popup messages.</param>
        public static MethodChangePreventionValidator CreateMethodChangePreventionValidator(IWeighingTaskServiceBase weighingTaskService, IBatchStatisticsService batchStatisticsService, ILocalization localization, IMessageBoxGuiService messageBoxGuiService)
        {
            return new MethodChangePreventionValidator(weighingTaskService, batchStatisticsService, localization, messageBoxGuiService, false);
        }

		/// <summary>
		/// Creates a validator which can check a prevents method changes for Deletion which are not allowed if the weighing task contains any weighing results and/or statistic data is not empty.
		/// </summary>
		/// <param name="weighingTaskService">Weighing task service to request the current task.</param>
		/// <param name="batchStatisticsService">Service to request the statistics data.</param>
		/// <param name="localization">Service for translations.</param>
		/// <param name="messageBoxGuiService">Service for popup messages.</param>
		public static MethodChangePreventionValidator CreateMethodChangePreventionForDeletionValidator(IWeighingTaskServiceBase weighingTaskService, IBatchStatisticsService batchStatisticsService, ILocalization localization, IMessageBoxGuiService messageBoxGuiService)
        {
            return new MethodChangePreventionValidator(weighingTaskService, batchStatisticsService, localization, messageBoxGuiService, true);
        }

        /// <summary>
        /// Checks if is possible to change the method given under identifier. It checks if the statistic data for batch are active and is informed in case of statistic data has to be deleted
        /// </summary>
        /// <param name="identifier">Identifier for the batch statistic</param>        
        /// <param name="methodGroup">Id of the methodgroup, which is used to identify the preselection data.</param>
        /// <returns>True is is not allowed to change the method because there are active weighings results or weighings statistic data.</returns>
		public bool CheckAndInformUserIfNotPossibleToChangeMethod(BatchStatisticsIdentifier identifier, long? methodGroup)
        {
            // The statistics check comes first; when it already blocks, the user sees only one
            // warning, not a second one about task results.
            var preventMethodChange = CheckAndInformUserIfStatisticsDataHasToBeReset(identifier, methodGroup);

            // Task results are checked only when modifying, not deleting, a Fundamental method.
            // Preselection and Postselection changes are blocked only by statistics data.
            if (!preventMethodChange && !_isDeleteOperation && identifier == BatchStatisticsIdentifier.Fundamental)
            {
                preventMethodChange = CheckAndInformUserIfTaskHasToBeCompleted(identifier, methodGroup);
            }

            return preventMethodChange;
        }

        /// <summary>
        /// Checks if task has to be completed and if yes it gives an information to user.
        /// In case of fundamental weighing it checks if a weighing result exists for statistic batch 1 and give the information. Additional it checks for a result of the preselection items.
        /// In case of preselection weighing it simply checks if a weighing result exists for statistic batch 2 (which does not have any connection to the preselections).
        /// </summary>
        /// <param name="identifier">Identifier for the batch statistic</param>        
        /// <param name="methodGroup">Id of the methodgroup, which is used to identify the preselection data.</param>
        /// <returns>True, if task has to be completed due to there are weighing results and the user should know that.</returns>
        public bool CheckAndInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier identifier, long? methodGroup)
        {            
            // A method without a group cannot be matched to a task, so nothing is blocked and no
            // popup is shown.
            if (!methodGroup.HasValue)
            {
                return false;
            }

            bool hasResults = false;
            IWeighingTask task;
            // The task list and its items are read under the service lock; the popup is shown
            // after the lock is released.
            using (new LockScope(ServiceLock.Instance))
            {
                // SingleOrDefault throws InvalidOperationException if more than one task uses the
                // same method group; no task means no results.
                task = _weighingTaskService.Tasks.SingleOrDefault(candidate => candidate.Method.MethodGroup == methodGroup);
                // Every item must be an IWeighingResultItem or Cast throws InvalidCastException.
                // One item with a result is enough to block.
                hasResults = task != null && task.Items.Cast<IWeighingResultItem>().Count(item => item.HasResult) > 0;
            }

            if (hasResults)
            {
                var title = _localization.Translate("{PopupTaskStatisticsTaskCompleteTitle}");
                var line1 = _localization.Translate("{PopupTaskStatisticsTaskCompleteLine1Message}");
                var line2 = _localization.Translate("{PopupTaskStatisticsTaskCompleteLine2Message}");

                // Fundamental uses the method-settings wording; other identifiers keep the
                // task-complete wording.
                if (identifier == BatchStatisticsIdentifier.Fundamental)
                {
                    title = _localization.Translate("{MethodSettingsBatchStatisticsResetModifyWarnTitle}");
                    line1 = _localization.Translate("{MethodSettingsBatchStatisticsTaskCompleteWarnLine1Message}");
                    line2 = _localization.Translate("{MethodSettingsBatchStatisticsTaskCompleteWarnLine2Message}");
                }

                // The close-only warning ignores its callback; the caller acts on the returned
                // flag, not on the user's click.
                _messageBoxGuiService.ShowSmallMessageBox(
                        title,
                        "message_warning_titlebar_re",
                        null,
                        Workaction.Close,
                        new List<TextArea> { new TextArea(new TextElement(line1, 1, TextStyle.Normal)), new TextArea(new TextElement(line2, 1, TextStyle.Normal)) },
                        workaction => { });
            }

            return hasResults;
        }

        /// <summary>
        /// Checks if the method change has to be prevention because its necessary to reset the statistic data and informs the user in this case.
        /// </summary>
        /// <param name="identifier">Identifier for the batch statistic</param>        
        /// <param name="methodGroup">Id of the methodgroup, which is used to identify the preselection data.</param>
        /// <returns>True if the user is informed and method change must be preventd because of statistic batch active and statistic data not empty.</returns>
        private bool CheckAndInformUserIfStatisticsDataHasToBeReset(BatchStatisticsIdentifier identifier, long? methodGroup)
        {            
            // As in the task check, a missing method group never blocks.
            if (!methodGroup.HasValue)
            {
                return false;
            }

            bool preventDueToActiveStatistics = HasMethodActiveStatisticsWithData(identifier, methodGroup.Value);
            if (preventDueToActiveStatistics)
            {
                string title = _localization.Translate("{MethodSettingsBatchStatisticsResetModifyWarnTitle}");
                string message = _localization.Translate("{MethodSettingsBatchStatisticsResetModifyWarnMessage}");

                // The delete variant swaps title and main message; the extra reset hint is shown
                // in both cases.
                if (_isDeleteOperation)
                {
                    title = _localization.Translate("{MethodSettingsBatchStatisticsResetDeleteWarnTitle}");
                    message = _localization.Translate("{MethodSettingsBatchStatisticsResetDeleteWarnMessage}");
                }

                string additionalMessage = _localization.Translate("{MethodSettingsBatchStatisticsResetWarnMessage}");

                // This overload takes an icon enum and a work-action list, unlike the icon-name
                // string used in the task warning.
                _messageBoxGuiService.ShowSmallMessageBox(
                    title,
                    MessageBoxIcon.Warning,
                    null,
                    new List<Workaction> { Workaction.Close },
                    new TextArea[] { new TextArea(new TextElement(message, 1, TextStyle.Normal)), new TextArea(new TextElement(additionalMessage, 1, TextStyle.Normal)) },
                    null);
            }

            return preventDueToActiveStatistics;
        }

        private bool HasMethodActiveStatisticsWithData(BatchStatisticsIdentifier identifier, long methodGroup)
        {
            // Which batches count depends on the identifier: Fundamental covers both batches,
            // Preselection only batch 1, Postselection only batch 2.
            bool hasActiveStatistics;
            switch (identifier)
            {
                case BatchStatisticsIdentifier.Fundamental:
                    hasActiveStatistics = _batchStatisticsService.HasActiveBatch1StatisticWithData(methodGroup);
                    // Either batch holding data is enough to block a Fundamental change.
                    return hasActiveStatistics || _batchStatisticsService.HasActiveBatch2StatisticWithData(methodGroup);
                case BatchStatisticsIdentifier.Preselection:
                    return _batchStatisticsService.HasActiveBatch1StatisticWithData(methodGroup);
                case BatchStatisticsIdentifier.Postselection:
                    return _batchStatisticsService.HasActiveBatch2StatisticWithData(methodGroup);
                default:
                    // Unknown identifiers never block.
                    return false;
            }
        }
    }
}
