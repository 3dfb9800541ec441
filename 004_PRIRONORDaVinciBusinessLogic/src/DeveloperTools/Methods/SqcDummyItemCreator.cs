/*
 * Builds SQC items from the task's first item template and attaches one fixed gram result per
 * item, for WeighingTaskProtocolResultGenerator to persist. The injected factory constructs each
 * item.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    internal class SqcDummyItemCreator : IDummyItemCreator
    {
        private readonly ITaskComponentFactory _taskComponentFactory;

        public SqcDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // Throws InvalidCastException unless the task is an ISqcWeighingTask.
            var sqcWeighingTask = (ISqcWeighingTask)task;
            // Later templates are ignored; an empty template list makes First throw
            // InvalidOperationException.
            var itemTemplate = task.Method.ItemTemplates.Cast<ISqcWeighingItemTemplate>().First();
            IInternalWeighingResultItem weighingItem = _taskComponentFactory.CreateSqcWeighingItemFromTemplate(sqcWeighingTask, itemTemplate);

            return weighingItem;
        }

        public System.Collections.Generic.IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // The item argument is not used; every item gets an identical result.
            var weighingResult = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(1, 2, WeightUnit.Gram));

            return new System.Collections.Generic.List<IInternalWeighingResult> { weighingResult };
        }
    }
}
