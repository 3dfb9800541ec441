/*
 * Describes the sample changer workflow that runs automated dosing. It exposes the substance data
 * of the dosing head in use and raises an event after that data changes. Precondition state,
 * process state and dosing head information come through the inherited provider interfaces. It
 * also offers start, pause, resume and cancel operations.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

    public interface IAutomatedDosingWorkflow : ISampleChangerWorkflow<AutomatedDosingWorkflowState>, IDosingWorkflowPreconditionStateProvider, IDosingProcessStateProvider, Fundamentals.Dosing.IDosingHeadInformationProvider
    {
        /// <summary>
        /// The substance data of the dosing head the process uses.
        /// </summary>
        global::PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData.DosingHeadSubstanceData CurrentSubstanceData { get; }

        /// <summary>
        /// Occurs after <see cref="CurrentSubstanceData"/> has changed.
        /// </summary>
        event global::System.EventHandler<global::PRIRONOR.DaVinci.Base.Events.DataEventArgs<global::PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData.DosingHeadSubstanceData>> CurrentSubstanceDataChanged;

        void Cancel();

        void Pause();

        /// <summary>
        /// CA1716 is suppressed because Resume matches a Visual Basic keyword. The outcome does not
        /// come back as a return value but through the callback, as an enumerable of
        /// DosingWorkflowValidationError values.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Resume(AsyncCallback<IEnumerable<DosingWorkflowValidationError>> onResumed);

        /// <summary>
        /// Start also reports asynchronously: the WorkflowStartResult arrives through the callback
        /// rather than as a return value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void Start(AsyncCallback<WorkflowStartResult> onStarted);
    }
}
