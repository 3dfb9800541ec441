/*
 * Builds solution items from the task's first item template and gives each item two fixed results,
 * for WeighingTaskProtocolResultGenerator to persist. The injected factory constructs the item;
 * this class casts the task, picks the template and builds the result pair.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    internal class SolutionDummyItemCreator : IDummyItemCreator
    {
        private readonly ITaskComponentFactory _taskComponentFactory;

        public SolutionDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // The cast fails with InvalidCastException for any task that is not an ISolutionTask.
            var solutionTask = (ISolutionTask)task;
            // Only the first template counts; First throws if the method has none.
            var itemTemplate = task.Method.ItemTemplates.Cast<ISolutionItemTemplate>().First();
            IInternalWeighingResultItem weighingItem = _taskComponentFactory.CreateSolutionItemFromTemplate(solutionTask, itemTemplate);

            return weighingItem;
        }

        public IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // Each item yields two results, so N items give 2N result rows once the generator
            // stamps their ItemId and TaskId. Both use the same milligram weight and differ only
            // in the second argument, 1 and 2. The item argument is not read.
            var weighingResults = new List<IInternalWeighingResult>();

            var weighingResultWater = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(20, 1, WeightUnit.Milligram), 1);
            var weighingResultSample = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(20, 1, WeightUnit.Milligram), 2);

            weighingResults.Add(weighingResultWater);
            weighingResults.Add(weighingResultSample);

            return weighingResults;
        }
    }
}
