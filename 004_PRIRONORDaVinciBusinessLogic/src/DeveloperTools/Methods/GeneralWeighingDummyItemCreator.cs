/*
 * Creates placeholder items and results for general weighing tasks. CreateWeighingItem has the
 * task component factory build an item from the first item template of the task's method.
 * CreateWeighingResults always returns a single step-1 result with a net weight of 1 g at
 * precision 2, independent of the item.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    /// <summary>
    ///   This module provides a functionality to create dummy items and results for general weighing methods.
    /// </summary>
    internal class GeneralWeighingDummyItemCreator : IDummyItemCreator
    {
        #region Fields

        /// <summary>
        ///   Factory for task components.
        /// </summary>
        private readonly ITaskComponentFactory _taskComponentFactory;

        #endregion

        #region Construction

        public GeneralWeighingDummyItemCreator(ITaskComponentFactory taskComponentFactory)
        {
            // A null factory throws from ParameterHelper, so the field is never null afterwards.
            _taskComponentFactory = ParameterHelper.ThrowIfNull(taskComponentFactory, "taskComponentFactory");
        }

        #endregion

        #region IDummyItemCreator Members

        public IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task)
        {
            // The task has to be both an IGeneralWeighingTask and an IWeighingTask, and all
            // templates must be general weighing templates, or the casts throw. First throws when
            // there is no template.
            var generalWeighingTask = (IGeneralWeighingTask)task;
            var template =
                ((IWeighingTask)task).Method.ItemTemplates.Cast<IGeneralWeighingItemTemplate>()
                    .First();
            var item = _taskComponentFactory.CreateGeneralWeighingItemFromTemplate(
                generalWeighingTask, template);
            return item;
        }

        public IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item)
        {
            // The weight is built fresh on every call, so each caller gets its own result object.
            var result = DummyResultCreatorHelper.CreateNewWeighingResult(Devices.Utilities.Weight.Create(1M, 2, Devices.MtRpc.Weighing.WeightUnit.g));
            return new List<IInternalWeighingResult> { result };
        }

        #endregion
    }
}
