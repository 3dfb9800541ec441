using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Creates the components of a weighing item (e.g. MainComponent, ContainerComponent).
    /// </summary>
    /// <remarks>
    /// This factory is not used to create manual component implementations.
    /// Manual component implementations are internally created by weighing items / weighing templates itself.
    /// </remarks>
    internal interface IWeighingItemComponentFactory
    {
        /// <summary>
        /// Creates a new empty result.
        /// </summary>
        /// <returns>New instance of a result.</returns>
        IInternalWeighingResult CreateResult();

        /// <summary>
        /// Creates the result from an entity.
        /// </summary>
        /// <param name="weighingResultItem">The weighing result item.</param>
        /// <param name="resultEntity">Entity of the result.</param>
        /// <returns>New instance of a result.</returns>
        IInternalWeighingResult CreateResult(IWeighingResultItem weighingResultItem, ResultEntity resultEntity);

        /// <summary>
        /// Creates a new empty result for automatic dosing.
        /// </summary>
        /// <returns>New instance of a result.</returns>
        IInternalWeighingResult CreateDosingWeighingResult();

        /// <summary>
        /// Creates the automation result from an entity.
        /// </summary>
        /// <param name="weighingResultItem">The weighing result item.</param>
        /// <param name="resultEntity">Entity of the result.</param>
        /// <param name="dosingHeadResultEntity">The dosing head result entity to be used for recreation.</param>
        /// <returns>New instance of a result.</returns>
        IInternalWeighingResult CreateDosingWeighingResult(IWeighingResultItem weighingResultItem, ResultEntity resultEntity, DosingHeadResultEntity dosingHeadResultEntity);
    }
}
