/*
 * Builds titration items from the task's first item template and one fixed gram result per item,
 * for WeighingTaskProtocolResultGenerator to persist. The injected factory constructs each item.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    internal class TitrationDummyItemCreator : IDummyItemCreator
    {
        private readonly ITaskComponentFactory _taskComponentFactory;

        public TitrationDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // Throws InvalidCastException when the task is not an ITitrationTask.
            var titrationTask = (ITitrationTask)task;
            // Only the first template is used; First throws if the method defines none.
            var itemTemplate = task.Method.ItemTemplates.Cast<ITitrationItemTemplate>().First();
            IInternalWeighingResultItem weighingItem = _taskComponentFactory.CreateTitrationItemFromTemplate(titrationTask, itemTemplate);

            return weighingItem;
        }

        public System.Collections.Generic.IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // Ignores the item, so all items get the same result.
            var weighingResult = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(1, 2, WeightUnit.Gram));

            return new System.Collections.Generic.List<IInternalWeighingResult> { weighingResult  };
        }
    }
}
