using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Interface of TitrationMethod.
    /// </summary>
    public interface ITitrationMethod : IWeighingMethod, IToleranceProfileConfigurationProvider, IInternalMethodProtocolSectionConfigurationProvider, ITaskLabelProvider, IItemLabelProvider, IAntistaticConfigurationProvider, IAntistaticConfigurationDefaultsProvider, IAutomaticResultTriggerConfigurationProvider, IAutomaticResultTriggerConfigurationDefaultsProvider, IAutomaticZeroTareConfigurationProvider, IAutomaticZeroTareConfigurationDefaultsProvider, ICaptureModeConfigurationProvider, ICaptureModeConfigurationDefaultsProvider, ISmartTracConfigurator
    {
        /// <summary>
        /// Gets  or sets RfiTag mode.
        /// </summary>
        /// <value>
        /// The rfi tag.
        /// </value>
        TitrationRfidMode RfidMode { get; set; }

        /// <summary>
        ///  Gets whether the density is mandatory.
        /// </summary>
        /// <value><c>true</c> if this instance is density mandatory; otherwise, <c>false</c>.</value>
        bool IsDensityMandatory { get; }

        /// <summary>
        /// Gets whether the factor is mandatory.
        /// </summary>
        /// <value><c>true</c> if this instance is factor mandatory; otherwise, <c>false</c>.</value>
        bool IsFactorMandatory { get; }
    }
}
