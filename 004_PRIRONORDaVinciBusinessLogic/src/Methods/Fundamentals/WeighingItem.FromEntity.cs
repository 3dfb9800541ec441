using System;
using System.Linq;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    internal abstract partial class WeighingItem
    {
        /// <summary>
        /// Restores a stored item: its template is the template of the task's method that the
        /// entity names.
        /// </summary>
        protected WeighingItem(ItemEntity entity, IWeighingTask task, IWeighingMethodService weighingMethodService)
            : this(entity, task, FindItemTemplate(entity, task), weighingMethodService)
        {
        }

        private static IWeighingItemTemplate FindItemTemplate(ItemEntity entity, IWeighingTask task)
        {
            entity.ThrowIfNull("entity");
            var template = task.ThrowIfNull("task").Method.AllItemTemplates
                .FirstOrDefault(candidate => candidate.ItemTemplateId == entity.ItemTemplateId);
            if (template == null)
            {
                throw new InvalidOperationException("The item template " + entity.ItemTemplateId + " of the stored item is not part of the method of its task.");
            }

            return template;
        }
    }
}
