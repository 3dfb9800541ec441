namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

    /// <summary>
    /// Sample changer workflow for automated dosing that also reports dosing preconditions and
    /// process state.
    /// </summary>
    public interface IAutomatedDosingWorkflow : ISampleChangerWorkflow<AutomatedDosingWorkflowState>, IDosingWorkflowPreconditionStateProvider, IDosingProcessStateProvider
    {
        void Cancel();

        void Pause();

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Resume(AsyncCallback<IEnumerable<DosingWorkflowValidationError>> onResumed);

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Start(AsyncCallback<WorkflowStartResult> onStarted);
    }
}
