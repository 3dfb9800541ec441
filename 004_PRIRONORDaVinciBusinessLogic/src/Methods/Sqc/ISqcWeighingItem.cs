using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Interface of Sqc Item.
    /// </summary>
    public interface ISqcWeighingItem : IWeighingResultItem
    {
        /// <summary>
        /// Gets the item weight.
        /// </summary>
        ResultWeight ItemWeight { get; }

        /// <summary>
        /// Gets the net weight without packaging.
        /// </summary>
        ResultWeight NetExcludingPackagingTare { get; }

        /// <summary>
        /// Gets the sqc tolerance state.
        /// </summary>
        SqcToleranceState SqcToleranceState { get; }

        /// <summary>
        ///Gets the packaging tare.
        /// </summary>
        Weight PackagingTare { get; }
    }
}
