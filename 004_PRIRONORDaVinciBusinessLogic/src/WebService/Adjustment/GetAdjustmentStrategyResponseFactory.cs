/*
 * Builds the reply to a get-adjustment-strategy request from the adjustment service's current
 * configuration. The business adjustment type is mapped to its contract form. For Internal or
 * External, the configuration object is cast to its concrete class and its fields are copied into
 * a new contract configuration. When the service has no configuration, the reply carries only an
 * Error outcome.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
    using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework;
    using IAdjustmentService = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment.IAdjustmentService;

    /// <summary>
    /// Provides methods for the creation of new 'GetAdjustmentStrategyResponse' responses.
    /// </summary>
    internal class GetAdjustmentStrategyResponseFactory : IGetAdjustmentStrategyResponseFactory
    {
        /// <summary>
        /// Source of the current configuration. It is read on every call, so each response reflects
        /// the configuration held at that moment.
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAdjustmentStrategyResponseFactory"/> class.
        /// </summary>
        /// <param name="adjustmentService">
        /// The adjustment service.
        /// </param>
        public GetAdjustmentStrategyResponseFactory(IAdjustmentService adjustmentService)
        {
            _adjustmentService = adjustmentService;
        }

        /// <summary>
        /// Creates a new response for a 'GetAdjustmentStrategyRequest'.
        /// </summary>
        /// <returns>
        /// New 'GetAdjustmentStrategyResponse'.
        /// </returns>
        public GetAdjustmentStrategyResponse CreateGetAdjustmentStrategyResponse()
        {
            var response = new GetAdjustmentStrategyResponse();
            QualityManagement.Adjustment.BaseAdjustmentConfiguration adjustmentConfiguration = this._adjustmentService.AdjustmentConfiguration;
            // With no configuration set, return Error with no type or details filled in.
            if (adjustmentConfiguration == null)
            {
                response.Outcome = Outcome.Error;
                return response;
            }

            // ToWebServiceContract yields only NoAdjustment, Internal or External and throws for
            // anything else, so the switch below always reaches one of its three cases.
            AdjustmentType adjustmentType = adjustmentConfiguration.AdjustmentType.ToWebServiceContract();
            switch (adjustmentType)
            {
                case AdjustmentType.NoAdjustment:
                    // NoAdjustment carries no configuration details, only the type.
                    response.AdjustmentType = AdjustmentType.NoAdjustment;
                    break;
                case AdjustmentType.Internal:
                    response.AdjustmentType = AdjustmentType.Internal;
                    // The as cast gives null when the stored configuration is not the internal
                    // class.
                    QualityManagement.Adjustment.InternalAdjustmentConfiguration internalAdjustment = this._adjustmentService.AdjustmentConfiguration as QualityManagement.Adjustment.InternalAdjustmentConfiguration;
                    response.InternalAdjustmentConfiguration = CreateInternalAdjustmentConfiguration(internalAdjustment);
                    break;
                case AdjustmentType.External:
                    response.AdjustmentType = AdjustmentType.External;
                    QualityManagement.Adjustment.ExternalAdjustmentConfiguration externalAdjustment = this._adjustmentService.AdjustmentConfiguration as QualityManagement.Adjustment.ExternalAdjustmentConfiguration;
                    // For External, the cast result is checked here, and a null throws through
                    // ParameterHelper before any field is read.
                    ParameterHelper.ThrowIfNull(externalAdjustment, "noAdjustment");
                    response.ExternalAdjustmentConfiguration = CreateExternalAdjustmentConfiguration(externalAdjustment);
                    break;
            }

            return response;
        }

        /// <summary>
        /// Copies each internal setting into a new contract object. The error and warning limit
        /// units and the weekday flags are converted to their contract forms, and the weekdays go
        /// through the bit-by-bit ToWebServiceContract mapper.
        /// </summary>
        private static WebServiceContracts.Adjustment.InternalAdjustmentConfiguration CreateInternalAdjustmentConfiguration(QualityManagement.Adjustment.InternalAdjustmentConfiguration internalAdjustment)
        {
            return new WebServiceContracts.Adjustment.InternalAdjustmentConfiguration
            {
                AdjustmentType = AdjustmentType.Internal,
                BlockOnError = internalAdjustment.BlockOnError,
                AsFoundActive = internalAdjustment.AsFoundActive,
                AsLeftActive = internalAdjustment.AsLeftActive,
                ErrorLimitUnit = internalAdjustment.ErrorLimitUnit.ToWebServiceContract(),
                StartAfterLeveling = internalAdjustment.StartAfterLeveling,
                StartAfterTemperatureChange = internalAdjustment.StartAfterTemperatureChange,
                StartTime1 = internalAdjustment.StartTime1,
                StartTime2 = internalAdjustment.StartTime2,
                StartTime3 = internalAdjustment.StartTime3,
                WarnLimit = internalAdjustment.WarnLimit,
                WarnLimitUnit = internalAdjustment.WarnLimitUnit.ToWebServiceContract(),
                Weekdays = internalAdjustment.Weekdays.ToWebServiceContract(),
                ErrorLimit = internalAdjustment.ErrorLimit,
                ShouldPrintToStrip = internalAdjustment.ShouldPrintToStrip
            };
        }

        /// <summary>
        /// The parameter is typed as the base configuration because only BlockOnError and
        /// ShouldPrintToStrip, both read through the base type, are copied. AdjustmentType is fixed
        /// to External.
        /// </summary>
        private static WebServiceContracts.Adjustment.ExternalAdjustmentConfiguration CreateExternalAdjustmentConfiguration(QualityManagement.Adjustment.BaseAdjustmentConfiguration externalAdjustment)
        {
            return new WebServiceContracts.Adjustment.ExternalAdjustmentConfiguration
            {
                AdjustmentType = AdjustmentType.External,
                BlockOnError = externalAdjustment.BlockOnError,
                ShouldPrintToStrip = externalAdjustment.ShouldPrintToStrip
            };
        }
    }
}
