namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Builds item templates for automated dosing methods, either fresh or from a stored template
    /// entity.
    /// </summary>
    internal interface IAutomatedDosingMethodComponentFactory
    {
        /// <summary>
        /// Create a new item template.
        /// </summary>
        /// <param name="automatedDosingMethod">Method containing item template.</param>
        /// <returns>New item with DB entity.</returns>
        IInternalWeighingItemTemplate CreateAutomatedDosingItemTemplate(IAutomatedDosingMethod automatedDosingMethod);

        /// <summary>
        /// Create an item template instance from a given database entity.
        /// </summary>
        /// <param name="itemTemplateEntity">Item entity from database.</param>
        /// <param name="automatedDosingMethod">Method containing item template.</param>
        /// <returns>New item instance from database with given method.</returns>
        IInternalWeighingItemTemplate CreateAutomatedDosingItemTemplate(ItemTemplateEntity itemTemplateEntity, IAutomatedDosingMethod automatedDosingMethod);
    }
}
