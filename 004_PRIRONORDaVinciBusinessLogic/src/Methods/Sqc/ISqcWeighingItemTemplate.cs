using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Interface of Sqc item template.
    /// </summary>
    public interface ISqcWeighingItemTemplate : IWeighingResultItemTemplate
    {
        /// <summary>
        /// Gets or sets a value indicating whether [use average as nominal].
        /// </summary>
        bool UsesAverageAsNominal { get; set; }

        /// <summary>
        /// Gets or sets the plausibility limits.
        /// </summary>
        int PlausibilityLimits { get; set; }

        /// <summary>
        /// Gets a value indicating whether the liquid sample is enabled or not.
        /// </summary>
        bool IsLiquidSampleEnabled { get; }

        /// <summary>
        /// Gets the liquid unit.
        /// </summary>
        LiquidUnit LiquidUnit { get; }

        /// <summary>
        /// Gets or sets the liquid density.
        /// </summary>
        ValueWithPrecision LiquidDensity { get; set; }

        /// <summary>
        /// Gets or sets the second lower second lower tolerance limit (T - 2 Limit).
        /// </summary>
        /// <value>The second lower tolerance limit.</value>
        Weight SecondLowerTolerance { get; set; }

        /// <summary>
        /// Gets or sets the second upper tolerance limit (T + 2 Limit).
        /// </summary>
        /// <value>The second upper tolerance limit.</value>
        Weight SecondUpperTolerance { get; set; }

        /// <summary>
        /// Gets or sets the packaging tare.
        /// </summary>
        Weight PackagingTare { get; set; }

        /// <summary>
        /// Gets the density weight unit.
        /// </summary>
        string DensityWeightUnit { get; }

        /// <summary>
        /// Sets the liquid unit and the display weight unit together so that they stay consistent
        /// with each other.
        /// </summary>
        void SetDisplayAndLiquidUnit(LiquidUnit liquidUnit, Devices.MtRpc.Weighing.WeightUnit displayUnit);

        /// <summary>
        /// Gets the name of the target.
        /// </summary>
        string TargetName { get; }
    }
}
