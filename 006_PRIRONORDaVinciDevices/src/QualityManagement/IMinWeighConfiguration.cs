namespace PRIRONOR.DaVinci.Devices.QualityManagement {
    using System.ComponentModel;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Represents a minimum weight configuration for one balance and application.
    /// </summary>
    /// <remarks>
    /// There are two static methods configurations, one defined by the manufacturer and another one
    /// defined by a third party. Use the certificate Id of the static methods configuration to select
    /// the configuration at the reference scale. Since Spectra evaluates all certificates in order to
    /// determine the minimum weight, no additional selection of the desired mode (minimum, minimum
    /// static, etc) is necessary.
    /// </remarks>
    public interface IMinWeighConfiguration : IMinWeighLimits, INotifyPropertyChanged {
        /// <summary>
        /// Gets or sets the mode this minimum weight is defined at.
        /// </summary>
        MinWeighType MinWeighType { get; set; }

        /// <summary>
        /// Gets or sets the id of the certificate this configuration is defined in.
        /// </summary>
        string CertificateId { get; set; }

        /// <summary>
        /// Indicates whether this minimum weight configuration is defined.
        /// </summary>
        bool IsDefined { get; }

        /// <summary>
        /// Gets or sets the weighing tolerance e.g. of an external or internal sample changer.
        /// </summary>
        ValueWithPrecision WeighingTolerance { get; set; }

        /// <summary>
        /// Gets or sets the safety factor used to calculate the minimum weight.
        /// </summary>
        ValueWithPrecision SafetyFactor { get; set; }

        /// <summary>
        /// Gets or sets the expansion factor used to calculate the minimum weight.
        /// </summary>
        decimal? ExpansionFactor { get; set; }
    }
}
