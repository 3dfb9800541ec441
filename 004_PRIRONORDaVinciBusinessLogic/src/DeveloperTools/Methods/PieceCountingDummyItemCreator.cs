/*
 * Builds piece-counting items from the task's first item template and one fixed weighing result
 * per item, for WeighingTaskProtocolResultGenerator to save. The injected factory builds the item;
 * this class only casts the task and picks the template.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    internal class PieceCountingDummyItemCreator : IDummyItemCreator
    {
        private readonly ITaskComponentFactory _taskComponentFactory;

        public PieceCountingDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // The cast throws InvalidCastException if the task is not an IPieceCountingTask; the
            // generator chooses this creator from the task's method type.
            var pieceCountingTask = (IPieceCountingTask)task;
            // Only the first template is used: First throws if the method has no templates, and
            // Cast throws if that template is of another type.
            var itemTemplate = task.Method.ItemTemplates.Cast<IPieceCountingItemTemplate>().First();
            IInternalWeighingResultItem weighingItem = _taskComponentFactory.CreatePieceCountingItemFromTemplate(pieceCountingTask, itemTemplate);

            return weighingItem;
        }

        public System.Collections.Generic.IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // Unlike the other creators, the weight uses the item's own display unit and custom
            // unit rather than a fixed unit.
            var weighingResult = DummyResultCreatorHelper.CreateNewWeighingResult(Weight.Create(1, 2, item.DisplayUnit, item.CustomUnit));

            return new System.Collections.Generic.List<IInternalWeighingResult> { weighingResult };
        }
    }
}
