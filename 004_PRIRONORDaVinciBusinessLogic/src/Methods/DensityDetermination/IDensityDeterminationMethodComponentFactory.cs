namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination
{
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Builds item templates for density determination methods, either fresh or from a stored
    /// template entity.
    /// </summary>
    internal interface IDensityDeterminationMethodComponentFactory
    {
        /// <summary>
        /// Create a new item template.
        /// </summary>
        /// <param name="densityDeterminationMethod">Method containing item template.</param>
        /// <returns>New item with DB entity.</returns>
        IInternalWeighingItemTemplate CreateDensityDeterminationItemTemplate(IDensityDeterminationMethod densityDeterminationMethod);

        /// <summary>
        /// Create an item template instance from a given database entity.
        /// </summary>
        /// <param name="itemTemplateEntity">Item entity from database.</param>
        /// <param name="densityDeterminationMethod">Method containing item template.</param>
        /// <returns>New item instance from database with given method.</returns>
        IInternalWeighingItemTemplate CreateDensityDeterminationItemTemplate(ItemTemplateEntity itemTemplateEntity, IDensityDeterminationMethod densityDeterminationMethod);
    }
}
