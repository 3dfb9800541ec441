namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    using System;
    using Base;
    using Base.Events;
    using Base.Reporting;
    using Communication.Printing;
    using Database;
    using DosingWorkflow;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using DosingHead = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;

    /// <summary>
    /// Interface of a sample changer workflow
    /// </summary>
    public interface ISampleChangerWorkflow : IDosingWorkflowPreconditionStateProvider
    {
        /// <summary>
        /// Gets informations about the nearest positions of out of tolerance items of a workflow.
        /// </summary>
        /// <returns>Informations about the nearest positions of out of tolerance items.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Access to database entity.")]
        NearestOutOfToleranceVialPositions GetNearestOutOfToleranceVialPositions();

        /// <summary>
        /// Chooses the dosing head with the given type and id. isHeadChosenAfterAttaching tells the
        /// workflow whether the choice follows the physical attachment of the head or comes from an
        /// explicit selection.
        /// </summary>
        void ChooseDosingHead(DosingHead.DosingHeadType dosingHeadType, Guid dosingHeadId, bool isHeadChosenAfterAttaching);
        /// <summary>
        /// Invalidates the chosen dosing head identified by the given id. Unlike the overload on
        /// the dosing workflow, the id lets the workflow match the request against its own head.
        /// </summary>
        void InvalidateChosenDosingHead(Guid dosingHeadId);
        /// <summary>
        /// Called when the data of a dosing head on the dosing module has been updated, so the
        /// workflow can refresh what it holds for that head.
        /// </summary>
        void HandleDosingHeadDataUpdatedOnDosingModule(DosingHead.DosingHeadType dosingHeadType, Guid dosingHeadId);
        /// <summary>
        /// Tells whether the workflow can currently be suspended. Callers should check this before
        /// requesting a pause.
        /// </summary>
        bool CanSuspendExecution { get; }
        /// <summary>
        /// Gets the overall task process state; changes to it are signalled through
        /// ProcessStateChanged.
        /// </summary>
        TaskProcessState ProcessState { get; }

        /// <summary>
        /// Gets the <see cref="SampleChangerWorkflowState"/>.
        /// </summary>
        SampleChangerWorkflowState WorkflowState { get; }

        /// <summary>
        /// Raised when ProcessState changes, with both the old and the new state in the arguments.
        /// </summary>
        event System.EventHandler<StateChangedEventArgs<TaskProcessState>> ProcessStateChanged;

        /// <summary>
        /// Asks subscribers whether processing may be cancelled. The handler must invoke the
        /// supplied answer callback, passing true to allow the abort; otherwise the workflow never
        /// receives an answer.
        /// </summary>
        event System.EventHandler<DataEventArgs<CancelProcessingRequestedAnswer>> CancelProcessingRequested;

        /// <summary>
        /// Raised when a substance processor round fails, with the failure details in the event
        /// arguments.
        /// </summary>
        event System.EventHandler<DataEventArgs<SubstanceProcessorRoundFailure>> SubstanceProcessorRoundFailed;
    }

    /// <summary>
    /// Interface of a sample changer workflow
    /// </summary>
    public interface ISampleChangerWorkflow<TWorkflowState> : ISampleChangerWorkflow
    {
        /// <summary>
        /// Gets the <see cref="TWorkflowState"/>.
        /// </summary>
        new SampleChangerWorkflowState<TWorkflowState> WorkflowState { get; }

        /// <summary>
        /// Raised when the typed workflow state changes. It carries the generic
        /// SampleChangerWorkflowState rather than the non-generic one.
        /// </summary>
        event System.EventHandler<StateChangedEventArgs<SampleChangerWorkflowState<TWorkflowState>>> WorkflowStateChanged;
    }
}
