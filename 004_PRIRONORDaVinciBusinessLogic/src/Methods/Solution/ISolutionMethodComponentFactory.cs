/*
 * Builds item templates for a solution method, returned through the internal weighing template
 * interface.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    internal interface ISolutionMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateSolutionItemTemplate(ISolutionMethod solutionMethod);

        /// <summary>
        /// This overload restores a template from a stored entity, bound to the given method.
        /// </summary>
        IInternalWeighingItemTemplate CreateSolutionItemTemplate(ItemTemplateEntity itemTemplateEntity, ISolutionMethod solutionMethod);
    }
}
