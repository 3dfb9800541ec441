namespace PRIRONOR.DaVinci.Devices.QualityManagement {
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Provides a collection of minimum weight limits consist of gross weight, min weight and balance type.
    /// at least one MinimumWeighLimit must be provided.
    /// </summary>
    public interface IMinWeighLimits {
        /// <summary>
        /// Gets the number of defined limits.
        /// </summary>
        int MinWeighLimitsCount { get; }

        /// <summary>
        /// Gets and set the smallest tare (pan) weight based on the selected container and able of tolerances.
        /// </summary>
        Weight TareWeight1 { get; set; }

        /// <summary>
        /// Gets and set the smallest net weight of substance to weigh according to Info Certificate for the selected tare(pan), able of tolerances.
        /// </summary>
        Weight SmallestNetWeight1 { get; set; }

        /// <summary>
        /// Gets and set the second smallest tare (pan) weight based on the selected container and able of tolerances.
        /// </summary>
        Weight TareWeight2 { get; set; }

        /// <summary>
        /// Gets and set the second smallest net weight of substance to weigh according to Info Certificate for the selected tare(pan), able of tolerances.
        /// </summary>
        Weight SmallestNetWeight2 { get; set; }

        /// <summary>
        /// Gets and set the third smallest tare (pan) weight based on the selected container and able of tolerances.
        /// </summary>
        Weight TareWeight3 { get; set; }

        /// <summary>
        /// Gets and set the third smallest net weight of substance to weigh according to Info Certificate for the selected tare(pan), able of tolerances.
        /// </summary>
        Weight SmallestNetWeight3 { get; set; }
    }
}
