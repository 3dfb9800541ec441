/*
 * Builds simple-formulation items from the task's first item template, plus one fixed result per
 * item, for WeighingTaskProtocolResultGenerator to persist. The injected factory does the item
 * construction; this class supplies the cast task and the chosen template.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    internal class SimpleFormulationDummyItemCreator : IDummyItemCreator
    {
        private readonly ITaskComponentFactory _taskComponentFactory;

        public SimpleFormulationDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // Throws InvalidCastException when the current task is not an ISimpleFormulationTask.
            var simpleFormulationTask = (ISimpleFormulationTask)task;
            // Any templates after the first are ignored; a method with no templates makes First
            // throw.
            var itemTemplate = task.Method.ItemTemplates.Cast<ISimpleFormulationItemTemplate>().First();
            IInternalWeighingResultItem weighingItem = _taskComponentFactory.CreateSimpleFormulationItemFromTemplate(simpleFormulationTask, itemTemplate);

            return weighingItem;
        }

        public System.Collections.Generic.IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // The item argument is not read: every item gets the same gram weight.
            var weighingResult = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(1, 2, WeightUnit.Gram));

            return new System.Collections.Generic.List<IInternalWeighingResult> { weighingResult };
        }
    }
}
