namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    /// <summary>
    /// Interface of a <see cref="WeighingTask"/>.
    /// </summary>
    public interface IDosingTask : IWeighingTaskWithResults
    {
        /// <summary>
        /// Handles a dosing head that has been connected on the dosing module. Implementations are
        /// expected to react to the new head here, for example by re-reading its data or re-running
        /// validation for the loaded method.
        /// </summary>
        void HandleDosingHeadConnectedOnDosingModule();

        /// <summary>
        /// Activates the liquid tolerance profile of the loaded method.
        /// </summary>
        void ActivateLiquidToleranceProfile();

        /// <summary>
        /// Activates the powder tolerance profile of the loaded method.
        /// </summary>
        void ActivatePowderToleranceProfile();

        /// <summary>
        /// Gets name of the current active tolerance profile.
        /// </summary>
        string ActiveToleranceProfileName { get; }

        /// <summary>
        /// Property for the position on the sample changer for dosing.
        /// </summary>
        decimal? DosingPosition { get; set; }

        /// <summary>
        /// Property for the offset of the vial detect position of the main vial of solution to the dosing position.
        /// Is null if main vial is excluded.
        /// </summary>
        decimal? VialDetectPositionOffset { get; set; }

        /// <summary>
        /// Adds one ad hoc item and creates one result based on the last result
        /// in a new result iteration.
        /// </summary>
        void AddAdHocItem();

        /// <summary>
        /// Creates a weighing result based on the given result and persists it.
        /// </summary>
        /// <param name="dosingProcessResult">The result which should be persisted.</param>
        /// <param name="staticDetectionResult">The result of the sdd.</param>
        /// <param name="dosingHeadSubstanceData">The current dosing head data</param> 
        /// <param name="onResultPersisted">The callback, which gets invoked after the weighing result was persisted.</param>
        void PersistAndProcessDosingProcessResult(
            DosingProcessResult dosingProcessResult,
            StaticDetectionResult? staticDetectionResult,
            DosingHeadSubstanceData dosingHeadSubstanceData,
            AsyncCallback onResultPersisted);

        /// <summary>
        /// Creates a weighing result based on the given result and persists it.
        /// </summary>
        /// <param name="dosingProcessResult">The result which should be persisted.</param>
        /// <param name="dosingHeadSubstanceData">The current dosing head data</param>  
        /// <param name="samplePosition">The sample position.</param>
        /// <param name="onResultPersisted">The callback, which gets invoked after the weighing result was persisted.</param>
        void PersistAndProcessDosingProcessResult(
            DosingProcessResult dosingProcessResult,
            DosingHeadSubstanceData dosingHeadSubstanceData,
            int samplePosition,
            AsyncCallback onResultPersisted);

        /// <summary>
        /// Sets the current item as excluded  and creates a new item based on the current one.
        /// </summary>
        /// <param name="onExcluded">The callback, which gets invoked when the progress notification was executed.</param>
        /// <param name="exclusionCommentOrResourceKey">The exclusion comment or resource key</param>
        void ExcludeCurrentItem(AsyncCallback onExcluded, string exclusionCommentOrResourceKey);

        /// <summary>
        /// Sets the item as excluded and creates a new item based on the excluded one.
        /// </summary>
        /// <param name="dosingItem">The item to exclude.</param> 
        /// <param name="samplePosition">The sample position.</param>
        /// <param name="onExcluded">The callback, which gets invoked when the progress notification was executed.</param>
        /// <param name="exclusionCommentOrResourceKey">The exclusion comment or resource key</param>
        void ExcludeItem(IWeighingItem dosingItem, int samplePosition, AsyncCallback onExcluded, string exclusionCommentOrResourceKey);

        /// <summary>
        /// Sets the current item as excluded and creates a new item based on the excluded one only if the item has a result.
        /// </summary>
        /// <param name="onExcluded">The callback, which gets invoked when the progress notification was executed.</param>
        /// <param name="exclusionCommentOrResourceKey">The exclusion comment or resource key</param>
        void ExcludeCurrentItemIfHasResult(AsyncCallback onExcluded, string exclusionCommentOrResourceKey);

        /// <summary>
        /// Marks each given result item as excluded and invokes onExcluded when done. The same
        /// comment or resource key is recorded for every item in the batch. Unlike ExcludeItem, no
        /// sample position is passed, so a replacement item is not created per position here.
        /// </summary>
        void ExcludeItems(IEnumerable<IWeighingResultItem> items, AsyncCallback onExcluded, string exclusionCommentOrResourceKey);
    }
}
