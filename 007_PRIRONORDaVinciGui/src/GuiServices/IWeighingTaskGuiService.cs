/*
 * Contract for the disposable GUI service behind a weighing task work screen, raising property
 * change notifications. Its state and button-enablement properties feed the screen, and its
 * actions cover the task itself (cancel, settings, complete, add result, print, export) and,
 * separately, the weighing task process with start, pause, resume and stop. A sample changer
 * workflow UI coordinator is handed in through SetSampleChangerWorkflowUiCoordinator.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices {

    public interface IWeighingTaskGuiService : INotifyPropertyChanged, IDisposable {
        // WorkScreen state properties
        bool IsMoreParametersPopupShownOnTaskWorkScreen { get; set; }
        bool IsWeighingTaskProcessStarted { get; }
        bool AreAllMeasurementsCompleted { get; }
        WeighingTaskProcessType WeighingTaskProcessType { get; }
        WeighingTaskProcessState WeighingTaskProcessState { get; }
        /// <summary>
        /// Both step counters are nullable, so there may be no step progress to show.
        /// </summary>
        int? TotalWeighingTaskProcessSteps { get; }
        int? CurrentWeighingTaskProcessStep { get; }

        // Button states
        bool IsAddResultEnabled { get; }
        bool IsWeighingTaskProcessControlEnabled { get; }
        bool IsCancelTaskAllowed { get; }
        bool IsExcludeItemAllowed { get; }
        bool IsResetStatisticsAllowed { get; }

        // Actions
        void CancelTask();

        void ShowTaskSettings();

        void CompleteTask();
                
        void AddResult();

        void ShowMethodHistoricizedPopup();

        void ShowMoreTaskActionsPopup();

        /// <summary>
        /// This overload also receives a sequence of MovableTaskWorkaction values for the popup.
        /// </summary>
        void ShowMoreTaskActionsPopup(IEnumerable<MovableTaskWorkaction> movedTaskWorkactions);

        void ShowToleranceProfileAndDisplayUnitSelection();

        void ShowInfoUnitSelection();

        /// <summary>
        /// The three Evaluate methods give a ParameterState at method, task and item level.
        /// </summary>
        ParameterState EvaluateGlobalMethodParameterState();

        ParameterState EvaluateGlobalTaskParameterState();

        ParameterState EvaluateGlobalItemParameterState();

        void Activate();

        void PrintProtocol();

        void PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier);

        void PrintTaskLabel();

        void ExportProtocol();
        
        // WeighingTaskProcess actions
        void StartWeighingTaskProcess();

        void PauseWeighingTaskProcess();
        
        void ResumeWeighingTaskProcess();

        void StopWeighingTaskProcess();

        void SetSampleChangerWorkflowUiCoordinator(ISampleChangerWorkflowUiCoordinator sampleChangerWorkflowUiCoordinator);
    }
}
