using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Interface of TitrationItemTemplate.
    /// </summary>
    public interface ITitrationItemTemplate : IWeighingResultItemTemplate
    {
        /// <summary>
        /// Gets or sets the density of the substance to be dosed.
        /// </summary>
        /// <value>
        /// Density of the substance to be dosed.
        /// </value>
        decimal? Density { get; set; }

        /// <summary>
        /// Gets or sets the factor.
        /// </summary>
        /// <value>
        /// The factor.
        /// </value>
        decimal? Factor { get; set; }
    }
}
