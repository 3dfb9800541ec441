using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
  /// <summary>
  /// Provides functionality to process the jobs of a substance with a sample changer.
  /// </summary>
  public interface ISampleChangerSubstanceProcessor : IDosingProcessStateProvider
  {
    /// <summary>
    /// Starts the processing of the given jobs.
    /// </summary>
    /// <param name="dosingHeadType">The type of the mounted dosing head.</param>
    /// <param name="dosingHeadId">The id of the mounted dosing head.</param>
    /// <param name="substanceProcessConfiguration">The configuration of the substance process.</param>
    /// <param name="jobs">The jobs to be processed.</param>
    /// <param name="persistJobResult">Persists the result of a job.</param>
    /// <param name="excludeJob">Excludes a job from processing.</param>
    /// <param name="onFinished">Will be triggered when the processing is finished.</param>
    void Start(DosingHeadType dosingHeadType,
               System.Guid dosingHeadId,
               SubstanceProcessConfiguration substanceProcessConfiguration,
               IEnumerable<SubstanceProcessorJob> jobs,
               System.Action<System.Guid, DosingProcessResult, int, AsyncCallback> persistJobResult,
               System.Action<System.Guid, string, int, AsyncCallback> excludeJob,
               AsyncCallback<SubstanceProcessingOutcome> onFinished);

    /// <summary>
    /// Cancels the processing.
    /// </summary>
    /// <param name="onCanceled">Will be triggered as soon as the cancellation is finished.</param>
    void Cancel(System.Action onCanceled);

    /// <summary>
    /// Pauses the processing.
    /// </summary>
    void Pause();

    /// <summary>
    /// Resumes the paused processing.
    /// </summary>
    /// <param name="dosingHeadType">The type of the mounted dosing head.</param>
    /// <param name="dosingHeadId">The id of the mounted dosing head.</param>
    /// <param name="excludedJobs">The ids of the jobs that are excluded from processing.</param>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Resume")]
    void Resume(DosingHeadType dosingHeadType, System.Guid dosingHeadId, IEnumerable<System.Guid> excludedJobs);

    /// <summary>
    /// Gets the current status of the substance processor.
    /// </summary>
    SampleChangerSubstanceProcessorStatus SubstanceProcessorStatus { get; }

    /// <summary>
    /// Occurs when the status of the substance processor has been changed.
    /// </summary>
    event System.EventHandler<DataEventArgs<SampleChangerSubstanceProcessorStatus>> SubstanceProcessorStatusChanged;
  }
}
