/*
 * Creates SQC item templates for an SQC weighing method, either new or restored from a stored
 * template entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    internal interface ISqcWeighingMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateSqcWeighingItemTemplate(ISqcWeighingMethod sqcWeighingMethod);

        /// <summary>
        /// Both overloads return the same internal template interface, so new and restored
        /// templates are handled alike.
        /// </summary>
        IInternalWeighingItemTemplate CreateSqcWeighingItemTemplate(
            ItemTemplateEntity itemTemplateEntity, ISqcWeighingMethod sqcWeighingMethod);
    }
}
