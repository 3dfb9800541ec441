/*
 * Builds sample changer dosing jobs from the items of a dosing task and maps each job's Guid to
 * the item it doses, so that job results and exclusions can later be routed back to the task.
 * First-component jobs come either from pending predefined items, taken in order while their
 * substance name suits the attached dosing head and changer positions remain, or in ad hoc mode
 * from copies of the task's last item, whose real item is resolved only when
 * EnsureItemOfJobIsCurrent runs. Second-component jobs come from items that have a result but not
 * yet for all weighing steps. Each CreateJobsForComponent call rebuilds the job-to-item map, and
 * persist, exclude, EnsureItemOfJobIsCurrent and GetExcludedJobs read it, so they must use job ids
 * from the latest creation call. The remaining-dosage and remaining-weight queries call the same
 * builders with processing off, which leaves the map untouched.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.DaVinci.LabXContracts.Data;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    internal class DosingWorkflowJobManager
    {
        #region Fields

        private readonly IDosingHeadDataProvider _dosingHeadDataProvider;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IDosingTask _dosingTask;
        /// <summary>
        /// Component-specific accessors supplied by the caller, so the same job logic serves both
        /// the first and second component.
        /// </summary>
        private readonly Func<IInternalDosingItem, Component, string> _getSubstanceName;
        private readonly Action<IInternalDosingItem, Component, string> _setSubstanceName;
        private readonly Func<IInternalDosingItem, Component, Weight> _getTargetWeight;
        /// <summary>
        /// Filled only by builders called with processing on; ad hoc first-component jobs are
        /// stored with a null item until EnsureItemOfJobIsCurrent resolves them.
        /// </summary>
        private readonly IDictionary<Guid, IInternalDosingItem> _substanceProcessorJobToItemMap = new Dictionary<Guid, IInternalDosingItem>();
        /// <summary>
        /// Items whose first-component job was persisted or excluded; kept across job creation
        /// unless the loaded samples are reported as completely processed.
        /// </summary>
        private readonly IList<IInternalDosingItem> _itemsOnSampleChanger = new List<IInternalDosingItem>();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingWorkflowJobManager));

        #endregion

        public DosingWorkflowJobManager(
            IDosingHeadDataProvider dosingHeadDataProvider,
            ISampleChangerService sampleChangerService,
            IDosingTask dosingTask,
            Func<IInternalDosingItem, Component, string> getSubstanceName,
            Action<IInternalDosingItem, Component, string> setSubstanceName,
            Func<IInternalDosingItem, Component, Weight> getTargetWeight)
        {
            _dosingHeadDataProvider = dosingHeadDataProvider;
            _sampleChangerService = sampleChangerService;
            _dosingTask = dosingTask;
            _getSubstanceName = getSubstanceName;
            _setSubstanceName = setSubstanceName;
            _getTargetWeight = getTargetWeight;
        }

        #region CreateJobs

        public IList<SubstanceProcessorJob> CreateJobsForSingleComponent(int numberOfSamples, bool areLoadedSamplesCompletelyProcessed)
        {
            var jobList = CreateJobsForComponent(Component.FirstComponent, numberOfSamples, areLoadedSamplesCompletelyProcessed);
            return jobList;
        }

        /// <summary>
        /// Clearing the map makes every earlier job id unknown, so a later persist or exclude with
        /// an old id fails in the dictionary indexer with KeyNotFoundException.
        /// </summary>
        public IList<SubstanceProcessorJob> CreateJobsForComponent(Component component, int numberOfSamples, bool areLoadedSamplesCompletelyProcessed)
        {
            // Keeping the list when samples are still loaded lets IsItemOnSampleChanger keep
            // answering for items dosed in an earlier round.
            if (areLoadedSamplesCompletelyProcessed)
            {
                _itemsOnSampleChanger.Clear();
            }

            _substanceProcessorJobToItemMap.Clear();

            IList<SubstanceProcessorJob> jobList;
            switch (component)
            {
                case Component.FirstComponent:
                    if (areLoadedSamplesCompletelyProcessed)
                    {
                        _itemsOnSampleChanger.Clear();
                    }

                    jobList = CreateJobsForFirstComponent(numberOfSamples, true);
                    break;
                case Component.SecondComponent:
                    jobList = CreateJobsForSecondComponent(true);
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof (Component)));
            }

            return jobList;
        }

        /// <summary>
        /// The method's PredefinedItems flag picks between walking the task's pending items and
        /// repeating one template item.
        /// </summary>
        private IList<SubstanceProcessorJob> CreateJobsForFirstComponent(int numberOfSamples, bool areJobsUsedForProcessing)
        {
            IList<SubstanceProcessorJob> jobList;
            if (_dosingTask.Method.PredefinedItems)
            {
                jobList = CreateFirstComponentJobsForPredefined(areJobsUsedForProcessing);
            }
            else
            {
                jobList = CreateFirstComponentJobsForAdHoc(numberOfSamples, areJobsUsedForProcessing);
            }

            return jobList;
        }

        private IList<SubstanceProcessorJob> CreateFirstComponentJobsForPredefined(bool areJobsUsedForProcessing)
        {
            var jobList = new List<SubstanceProcessorJob>();

            var notProcessedItems = GetNotProcessedItems().ToList();

            if (!notProcessedItems.Any())
            {
                return jobList;
            }

            // With no substance data on the dosing head, only items with an empty first-component
            // name can match below.
            var substanceNameOfAttachedDosingHead = _dosingHeadDataProvider.CurrentSubstanceData != null
                    ? _dosingHeadDataProvider.CurrentSubstanceData.SubstanceName
                    : string.Empty;

            string substanceNameOfFirstComponent;

            // For real processing the attached head's substance decides; for estimates the first
            // pending item's own name is used, falling back to the head name when it is empty.
            if (areJobsUsedForProcessing)
            {
                substanceNameOfFirstComponent = substanceNameOfAttachedDosingHead;
            }
            else
            {
                var nameOfFirstDosingItem = _getSubstanceName((IInternalDosingItem)notProcessedItems.First(), Component.FirstComponent);
                substanceNameOfFirstComponent = !string.IsNullOrEmpty(nameOfFirstDosingItem) ? nameOfFirstDosingItem : substanceNameOfAttachedDosingHead;
            }

            var itemIndex = 0;
            // The loop stops at the first item that does not match instead of skipping it: with
            // head "A" and pending names "A", "", "B", "A", jobs are made for the first two items
            // only.
            while (CanTemplateBeUsedForFirstComponentProcessing(notProcessedItems, itemIndex, substanceNameOfFirstComponent))
            {
                var processorJob = CreateSubstanceProcessorJobForFirstComponent((IInternalDosingItem)notProcessedItems[itemIndex], areJobsUsedForProcessing);
                jobList.Add(processorJob);
                ++itemIndex;
            }

            return jobList;
        }

        /// <summary>
        /// Deferred query, re-run on each enumeration, so it reflects results and exclusions
        /// recorded since the previous call.
        /// </summary>
        public IEnumerable<IInternalWeighingResultItem> GetNotProcessedItems()
        {
            var notProcessedItems = (from IInternalWeighingResultItem item in _dosingTask.Items
                                     where !item.HasResult && !item.Excluded
                                     select item);

            return notProcessedItems;
        }

        /// <summary>
        /// Returns false once the index reaches the item count or the number of changer positions,
        /// so 10 pending items on 8 positions give at most 8 jobs.
        /// </summary>
        private bool CanTemplateBeUsedForFirstComponentProcessing(IList<IInternalWeighingResultItem> dosingItems, int itemIndex, string substanceNameOfAttachedDosingHead)
        {
            bool canTemplateBeUsedForFirstComponentProcessing = false;
            if (itemIndex < dosingItems.Count && itemIndex < _sampleChangerService.GetNumberOfSampleChangerPositions())
            {
                var item = (IInternalDosingItem)dosingItems[itemIndex];
                var nameOfDosingItem = _getSubstanceName(item, Component.FirstComponent);

                var nameMatches = (nameOfDosingItem == substanceNameOfAttachedDosingHead);
                var nameIsEmpty = string.IsNullOrEmpty(nameOfDosingItem);
                // An item with no first-component name yet is accepted for any head; its name is
                // filled in from the head when the job's result is persisted.
                canTemplateBeUsedForFirstComponentProcessing = nameMatches || nameIsEmpty;
            }

            return canTemplateBeUsedForFirstComponentProcessing;
        }

        /// <summary>
        /// Every ad hoc job uses the task's last item as template, so all of them share its target
        /// weight and tolerances.
        /// </summary>
        private IList<SubstanceProcessorJob> CreateFirstComponentJobsForAdHoc(int numberOfSamples, bool areJobsUsedForProcessing)
        {
            var jobList = new List<SubstanceProcessorJob>();
            var templateItem = (IInternalDosingItem)_dosingTask.Items.Last();
            var numberOfJobsForFirstComponent = CalculateNumberOfJobsForFirstComponent(numberOfSamples);
            for (var i = 0; i < numberOfJobsForFirstComponent; ++i)
            {
                var processorJob = CreateSubstanceProcessorJobForFirstComponent(templateItem, areJobsUsedForProcessing);
                jobList.Add(processorJob);
            }

            return jobList;
        }

        /// <summary>
        /// Caps the outstanding sample count by the changer size: 12 samples with 5 processed on 8
        /// positions give 7 jobs, 20 samples give 8. If more are processed than requested, the
        /// value is negative and the caller's loop makes no jobs.
        /// </summary>
        private int CalculateNumberOfJobsForFirstComponent(int numberOfSamples)
        {
            var numberOfProcessedSamples = GetNumberOfProcessedSamplesOfFirstComponent();
            var numberOfJobs = (numberOfSamples - numberOfProcessedSamples);
            var numberOfSamplesChangerPositions = _sampleChangerService.GetNumberOfSampleChangerPositions();

            var numberOfJobsForFirstComponent = (numberOfJobs < numberOfSamplesChangerPositions) ? numberOfJobs : numberOfSamplesChangerPositions;
            return numberOfJobsForFirstComponent;
        }

        /// <summary>
        /// Counts the complement of GetNotProcessedItems: items that have a result or are excluded.
        /// </summary>
        private int GetNumberOfProcessedSamplesOfFirstComponent()
        {
            var numberOfProcessedSamples = (from IInternalWeighingResultItem item in _dosingTask.Items
                                            where item.HasResult || item.Excluded
                                            select item).Count();

            return numberOfProcessedSamples;
        }

        /// <summary>
        /// Target weight comes through the first-component accessor and tolerances come from the
        /// item itself; no sample position is given for the first component.
        /// </summary>
        private SubstanceProcessorJob CreateSubstanceProcessorJobForFirstComponent(IInternalDosingItem dosingItem, bool areJobsUsedForProcessing)
        {
            var targetWeight = _getTargetWeight(dosingItem, Component.FirstComponent);
            var processorJob = new SubstanceProcessorJob(
                Guid.NewGuid(),
                targetWeight,
                dosingItem.LowerTolerance,
                dosingItem.UpperTolerance);
            // Ad hoc jobs are mapped to null because the item they will dose does not exist yet. A
            // fresh Guid keeps the dictionary Add from throwing on a duplicate key.
            if (areJobsUsedForProcessing)
            {
                if (_dosingTask.Method.PredefinedItems)
                {
                    _substanceProcessorJobToItemMap.Add(processorJob.Id, dosingItem);
                }
                else
                {
                    _substanceProcessorJobToItemMap.Add(processorJob.Id, null);
                }
            }

            return processorJob;
        }

        /// <summary>
        /// Mirrors the predefined first-component walk, but it is bounded only by the length of the
        /// partly processed item list.
        /// </summary>
        private List<SubstanceProcessorJob> CreateJobsForSecondComponent(bool areJobsUsedForProcessing)
        {
            var jobList = new List<SubstanceProcessorJob>();

            var itemsWithProcessedFirstComponent = GetItemsWithProcessedFirstComponent();

            if (!itemsWithProcessedFirstComponent.Any())
            {
                return jobList;
            }

            var itemIndex = 0;

            var substanceNameOfAttachedDosingHead = _dosingHeadDataProvider.CurrentSubstanceData != null
                    ? _dosingHeadDataProvider.CurrentSubstanceData.SubstanceName
                    : string.Empty;
            string substanceNameOfSecondComponent;

            if (areJobsUsedForProcessing)
            {
                substanceNameOfSecondComponent = substanceNameOfAttachedDosingHead;
            }
            else
            {
                var nameOfFirstDosingItem = _getSubstanceName((IInternalDosingItem)itemsWithProcessedFirstComponent.First(), Component.SecondComponent);
                substanceNameOfSecondComponent = !string.IsNullOrEmpty(nameOfFirstDosingItem) ? nameOfFirstDosingItem : substanceNameOfAttachedDosingHead;
            }

            while (CanItemBeUsedForSecondComponentProcessing(itemsWithProcessedFirstComponent, itemIndex, substanceNameOfSecondComponent))
            {
                var processorJob = CreateSubstanceProcessorJobForSecondComponent((IInternalDosingItem)itemsWithProcessedFirstComponent[itemIndex], areJobsUsedForProcessing);
                jobList.Add(processorJob);
                ++itemIndex;
            }

            return jobList;
        }

        /// <summary>
        /// Materialized with ToList so the caller can index it while the task's items change.
        /// </summary>
        public IList<IInternalWeighingResultItem> GetItemsWithProcessedFirstComponent()
        {
            var itemsWithProcessedFirstComponent = (from IInternalWeighingResultItem item in ((IWeighingTaskWithResults)_dosingTask).Items
                                                   where IsOnlyFirstComponentProcessed(item)
                                                   select item).ToList();

            return itemsWithProcessedFirstComponent;
        }

        /// <summary>
        /// True for items dosed with their first component but still missing a later weighing step
        /// and not excluded.
        /// </summary>
        private static bool IsOnlyFirstComponentProcessed(IInternalWeighingResultItem item)
        {
            var isOnlyFirstComponentProcessed = item.HasResult && !item.HasResultForAllWeighingSteps && !item.Excluded;
            return isOnlyFirstComponentProcessed;
        }

        /// <summary>
        /// The index check guards the list end, so an empty or exhausted list yields false. An
        /// empty second-component name matches any head substance.
        /// </summary>
        private bool CanItemBeUsedForSecondComponentProcessing(IList<IInternalWeighingResultItem> itemsWithProcessedFirstComponent, int itemIndex, string substanceNameOfAttachedDosingHead)
        {
            if (itemIndex == itemsWithProcessedFirstComponent.Count)
            {
                return false;
            }

            var item = (IInternalDosingItem)itemsWithProcessedFirstComponent[itemIndex];
            var nameOfDosingItem = _getSubstanceName(item, Component.SecondComponent);

            var nameMatches = (nameOfDosingItem == substanceNameOfAttachedDosingHead);
            var nameIsEmpty = string.IsNullOrEmpty(nameOfDosingItem);
            var canItemBeUsedForSecondComponentProcessing = nameMatches || nameIsEmpty;

            return canItemBeUsedForSecondComponentProcessing;
        }

        /// <summary>
        /// Passes the item's sample position to the job, and the job is always mapped to its item
        /// because second-component items already exist.
        /// </summary>
        private SubstanceProcessorJob CreateSubstanceProcessorJobForSecondComponent(IInternalDosingItem dosingItem, bool areJobsUsedForProcessing)
        {
            var targetWeight = _getTargetWeight(dosingItem, Component.SecondComponent);
            var processorJob = new SubstanceProcessorJob(
                Guid.NewGuid(),
                targetWeight,
                dosingItem.LowerTolerance,
                dosingItem.UpperTolerance,
                dosingItem.SamplePosition);
            if (areJobsUsedForProcessing)
            {
                _substanceProcessorJobToItemMap.Add(processorJob.Id, dosingItem);
            }

            return processorJob;
        }
        #endregion

        #region Persist

        public void PersistJobResultOfSingleComponent(Guid jobId, DosingProcessResult dosingProcessResult, int samplePosition, AsyncCallback onPersisted)
        {
            PersistJobResultOfComponent(Component.FirstComponent, jobId, dosingProcessResult, samplePosition, onPersisted);
        }

        /// <summary>
        /// On a disposed task, the callback is faulted and the method returns before the map or any
        /// item is touched.
        /// </summary>
        public void PersistJobResultOfComponent(Component component, Guid jobId, DosingProcessResult dosingProcessResult, int samplePosition, AsyncCallback onPersisted)
        {
            if (_dosingTask.IsDisposed)
            {
                Logger.Warn("PersistJobResultOfComponent: _dosingTask is already disposed. Job result is not persisted.");
                AsyncResult.NotifyFaulted(onPersisted, new SpectraOperationFailedException("_dosingTask is already disposed. Job result is not persisted."));
                return;
            }

            // The item is marked and named first, then the result and the head's current substance
            // data are handed to the task, which reports completion through onPersisted.
            UpdateSubstanceNameOnItemAndMarkAsOnSampleChanger(jobId, _dosingHeadDataProvider.CurrentSubstanceData.SubstanceName, component);
            _dosingTask.PersistAndProcessDosingProcessResult(dosingProcessResult, _dosingHeadDataProvider.CurrentSubstanceData, samplePosition, onPersisted);
        }

        /// <summary>
        /// For ad hoc jobs the map holds null until EnsureItemOfJobIsCurrent has resolved the job,
        /// so that call has to come before this one.
        /// </summary>
        private void UpdateSubstanceNameOnItemAndMarkAsOnSampleChanger(Guid jobId, string dosingHeadSubstanceName, Component component)
        {
            var item = _substanceProcessorJobToItemMap[jobId];

            // Only first-component results place an item on the changer; second-component jobs
            // dose items that are already there.
            if (component == Component.FirstComponent)
            {
                _itemsOnSampleChanger.Add(item);
            }

            // A name the item already has is never overwritten; only an empty name takes the
            // head's substance.
            if (string.IsNullOrEmpty(_getSubstanceName(item, component)))
            {
                _setSubstanceName(item, component, dosingHeadSubstanceName);
            }
        }
        #endregion

        #region Exclude

        public void ExcludeJobOfSingleComponent(Guid jobId, string exclusionCommentResourceKey, int samplePosition, AsyncCallback onExcluded)
        {
            ExcludeJobOfComponent(Component.FirstComponent, jobId, exclusionCommentResourceKey, samplePosition, onExcluded);
        }

        /// <summary>
        /// Same disposed guard and item update as persisting. The item is read from the map after
        /// the update, so an ad hoc job resolved earlier excludes its real item.
        /// </summary>
        public void ExcludeJobOfComponent(Component component, Guid jobId, string exclusionCommentResourceKey, int samplePosition, AsyncCallback onExcluded)
        {
            if (_dosingTask.IsDisposed)
            {
                Logger.Warn("ExcludeJobOfComponent: _dosingTask is already disposed. Job is not excluded.");
                AsyncResult.NotifyFaulted(onExcluded, new SpectraOperationFailedException("_dosingTask is already disposed. Job is not excluded."));
                return;
            }

            UpdateSubstanceNameOnItemAndMarkAsOnSampleChanger(jobId, _dosingHeadDataProvider.CurrentSubstanceData.SubstanceName, component);
            var item = _substanceProcessorJobToItemMap[jobId];
            _dosingTask.ExcludeItem(item, samplePosition, onExcluded, exclusionCommentResourceKey);
        }

        /// <summary>
        /// For an unresolved ad hoc job, a new item is added if needed, and the task's current item
        /// becomes the job's item and is written back, so repeated calls for that job reuse it. The
        /// current item is then switched only when it differs.
        /// </summary>
        public void EnsureItemOfJobIsCurrent(Guid jobId, Component component)
        {
            var taskWithResults = (IWeighingTaskWithResults)_dosingTask;
            var itemOfJob = _substanceProcessorJobToItemMap[jobId];

            if (!_dosingTask.Method.PredefinedItems && itemOfJob == null)
            {
                AddAdHocItemIfNecessary(component);
                itemOfJob = (IInternalDosingItem)taskWithResults.CurrentItem;
                _substanceProcessorJobToItemMap[jobId] = itemOfJob;
            }

            if (taskWithResults.CurrentItem != itemOfJob)
            {
                taskWithResults.SetCurrentItem(itemOfJob);
            }
        }

        /// <summary>
        /// Unresolved ad hoc jobs have null items and are never reported; ToList returns a snapshot
        /// that does not change when the map is rebuilt.
        /// </summary>
        public IEnumerable<Guid> GetExcludedJobs()
        {
            var excludedJobs = (from entry in _substanceProcessorJobToItemMap
                                where (entry.Value != null && entry.Value.Excluded)
                                select entry.Key)
                                .ToList();

            return excludedJobs;
        }

        /// <summary>
        /// Adds an item only when first-component work remains and the current item is finished; an
        /// open current item is reused instead. Example: the first ad hoc job reuses the template
        /// item, and once that item has a result, the next job gets a newly added item.
        /// </summary>
        private void AddAdHocItemIfNecessary(Component component)
        {
            if (_dosingTask.Method.PredefinedItems)
            {
                throw new InvalidOperationException("AddAdHocItemIfNecessary must not be called if predefined.");
            }

            if (AreFirstComponentJobsLeft(component)
                && HasCurrentItemAlreadyResultOrIsExcluded())
            {
                _dosingTask.AddAdHocItem();
            }
        }

        private bool HasCurrentItemAlreadyResultOrIsExcluded()
        {
            var taskWithResults = (IWeighingTaskWithResults)_dosingTask;
            var currentItem = (IWeighingResultItem)taskWithResults.CurrentItem;

            var hasCurrentItemAlreadyResultOrIsExcluded = currentItem.HasResult || currentItem.Excluded;
            return hasCurrentItemAlreadyResultOrIsExcluded;
        }

        /// <summary>
        /// When reached from EnsureItemOfJobIsCurrent, the job's own entry is still null, so for
        /// the first component this is true and the decision rests on the current item's state.
        /// </summary>
        private bool AreFirstComponentJobsLeft(Component component)
        {
            // Second-component jobs never trigger an ad hoc item.
            if (component != Component.FirstComponent)
            {
                return false;
            }

            var firstComponentJobsLeft = _substanceProcessorJobToItemMap.Values
                .Any(item => item == null || (!item.HasResult && !item.Excluded));

            return firstComponentJobsLeft;
        }
        #endregion

        /// <summary>
        /// Membership in the list filled by persisting or excluding first-component jobs, reset
        /// only by CreateJobsForComponent on completely processed samples.
        /// </summary>
        public bool IsItemOnSampleChanger(IInternalDosingItem item)
        {
            var isItemOnSampleChanger = _itemsOnSampleChanger.Contains(item);
            return isItemOnSampleChanger;
        }
        #region Info: SubstanceName & Remaining Jobs

        public string GetNextSubstanceNameOfSingleComponent()
        {
            var substanceName = GetNextSubstanceNameOfComponent(Component.FirstComponent);
            return substanceName;
        }

        /// <summary>
        /// Picks the item the next job would dose: the first pending item when predefined, the last
        /// item (the ad hoc template) otherwise, and the first partly processed item for the second
        /// component. Returns null when there is no such item.
        /// </summary>
        public string GetNextSubstanceNameOfComponent(Component component)
        {
            IInternalDosingItem item;
            switch (component)
            {
                case Component.FirstComponent:
                    if (_dosingTask.Method.PredefinedItems)
                    {
                        item = (IInternalDosingItem)GetNotProcessedItems().FirstOrDefault();
                    }
                    else
                    {
                        item = (IInternalDosingItem)((IWeighingTaskWithResults)_dosingTask).Items.LastOrDefault();
                    }
                    break;
                case Component.SecondComponent:
                    item = (IInternalDosingItem)GetItemsWithProcessedFirstComponent().FirstOrDefault();
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }

            string substanceName = null;
            if (item != null)
            {
                substanceName = _getSubstanceName(item, component);
            }

            return substanceName;
        }

        public uint GetNumberRemainingOfDosagesOfSingleComponent(int numberOfSamples)
        {
            var numberOfRemainingDosages = GetNumberRemainingOfDosagesOfComponent(Component.FirstComponent, numberOfSamples);
            return numberOfRemainingDosages;
        }

        /// <summary>
        /// Builds throwaway jobs with processing off, so the count matches what
        /// CreateJobsForComponent would produce without changing the job map.
        /// </summary>
        public uint GetNumberRemainingOfDosagesOfComponent(Component component, int numberOfSamples)
        {
            IList<SubstanceProcessorJob> jobs;
            switch (component)
            {
                case Component.FirstComponent:
                    jobs = CreateJobsForFirstComponent(numberOfSamples, false);
                    break;
                case Component.SecondComponent:
                    jobs = CreateJobsForSecondComponent(false);
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }

            var numberOfRemainingDosages = checked((uint)jobs.Count);
            return numberOfRemainingDosages;
        }

        public Weight GetTotalRemainingWeightOfSingleComponent(int numberOfDosages)
        {
            var totalRemainingWeight = GetTotalRemainingWeightOfComponent(Component.FirstComponent, numberOfDosages);
            return totalRemainingWeight;
        }

        /// <summary>
        /// numberOfDosages is passed as the sample count. Target weights are summed in milligrams
        /// and jobs without one are skipped: 50 mg, 50 mg and 0.1 g give 200 mg, and no jobs give 0
        /// mg.
        /// </summary>
        public Weight GetTotalRemainingWeightOfComponent(Component component, int numberOfDosages)
        {
            IList<SubstanceProcessorJob> jobs;
            switch (component)
            {
                case Component.FirstComponent:
                    jobs = CreateJobsForFirstComponent(numberOfDosages, false);
                    break;
                case Component.SecondComponent:
                    jobs = CreateJobsForSecondComponent(false);
                    break;
                default:
                    throw new NotSupportedException(StringHelper.Format("Value {0} of {1} is not yet supported.", component, typeof(Component)));
            }

            var totalWeight = 0m;
            foreach (var job in jobs)
            {
                var jobWeight = job.TargetWeight;
                if (jobWeight != null)
                {
                    var weightInMg = jobWeight.ConvertTo(Devices.MtRpc.Weighing.WeightUnit.Milligram);
                    totalWeight += weightInMg.Value;
                }
            }

            var weight = Weight.Create(totalWeight, Devices.MtRpc.Weighing.WeightUnit.Milligram);
            return weight;
        }
        #endregion
    }
}
