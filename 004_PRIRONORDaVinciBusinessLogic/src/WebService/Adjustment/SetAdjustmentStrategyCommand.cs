/*
 * Handles a set-adjustment-strategy request: it checks the caller and the request, builds a
 * business configuration from the request, then stores and saves it in the adjustment service.
 * Validation stops at the first failure, and that message becomes an Error response. A
 * configuration that reports itself as not allowed is also rejected with an Error. Internal
 * configurations start from values created from settings and take the request's fields on top,
 * while NoAdjustment and External start from an empty configuration. Only when every check passes
 * is the service's configuration replaced and saved and Success returned.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework;
    using IAdjustmentService = PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment.IAdjustmentService;

    /// <summary>
    /// Command for set adjustment strategy.
    /// </summary>
    internal class SetAdjustmentStrategyCommand : SyncCommand<SetAdjustmentStrategyRequest, SetAdjustmentStrategyResponse>
    {
        /// <summary>
        /// Checked in Validate for the ConfigureSystem permission.
        /// </summary>
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Creates the new configuration, answers the LFT and running-adjustment checks, and
        /// receives the finished configuration.
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetAdjustmentStrategyCommand"/> class.
        /// </summary>
        /// <param name="permissionService">
        /// The permission Service.
        /// </param>
        /// <param name="adjustmentService">
        /// The adjustment Service.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If at least one of the arguments is null.
        /// </exception>
        public SetAdjustmentStrategyCommand(IPermissionService permissionService, IAdjustmentService adjustmentService)
        {
            // Both dependencies are required, and a null throws ArgumentNullException when the
            // command is constructed.
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
        }

        /// <summary>
        /// Execution method for 'SetAdjustmentStrategyCommand'.
        /// </summary>
        /// <param name="request">
        /// Contains input data for the request.
        /// </param>
        /// <returns>
        /// The response for command.
        /// </returns>
        public override SetAdjustmentStrategyResponse Execute(SetAdjustmentStrategyRequest request)
        {
            // A non-null message means a check failed, and null means every check passed.
            string errorMessage = this.Validate(request);
            if (errorMessage != null)
            {
                return new SetAdjustmentStrategyResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = errorMessage
                };
            }

            // The configuration is built only after validation, so an internal request has already
            // passed AdjustmentConfigurationValidator here.
            QualityManagement.Adjustment.BaseAdjustmentConfiguration adjustmentConfiguration = this.CreateAdjustmentConfigurationFromRequestConfiguration(request);
            // The configuration object decides IsAllowed itself, and when it is false nothing is
            // stored.
            if (!adjustmentConfiguration.IsAllowed)
            {
                return new SetAdjustmentStrategyResponse
                {
                    Outcome = Outcome.Error,
                    ErrorMessage = WebServiceValidationResources.SetAdjustmentStrategyCannotBeExecutedBecauseTypeIsNotAllowed
                };
            }

            // Assign first and then save through the service's property, so the object saved is
            // the one just built.
            _adjustmentService.AdjustmentConfiguration = adjustmentConfiguration;
            _adjustmentService.AdjustmentConfiguration.Save(false);
            var response = new SetAdjustmentStrategyResponse { Outcome = Outcome.Success };
            return response;
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns the first failing message: permission,
        /// internal field validation, the LFT temperature-change rule, then whether an adjustment
        /// is running. Example: a caller without ConfigureSystem gets the permission message even
        /// when the request fields are also invalid.
        /// </summary>
        private string Validate(SetAdjustmentStrategyRequest request)
        {
            if (!_permissionService.IsPermitted(Operation.ConfigureSystem))
            {
                return
                    StringHelper.Format(WebServiceValidationResources.CommandExecutionMissingPermission, "SetAdjustmentStrategy", Operation.ConfigureSystem);
            }

            // Field validation applies only to internal configurations, so NoAdjustment and
            // External requests skip it.
            if (request.AdjustmentType == AdjustmentType.Internal)
            {
                string validationResult = AdjustmentConfigurationValidator.ValidateInternalAdjustmentConfiguration(request.InternalAdjustmentConfiguration);
                if (!string.IsNullOrEmpty(validationResult))
                {
                    return StringHelper.Format(WebServiceValidationResources.SetAdjustmentStrategyExecutionFailedDueToValidation, validationResult);
                }
            }

            string requestValidationResultForLft = this.ValidateRequestForLft(request);
            if (!string.IsNullOrEmpty(requestValidationResultForLft))
            {
                return requestValidationResultForLft;
            }

            // The running check comes last, so a request that fails an earlier check reports that
            // reason even while an adjustment runs.
            if (_adjustmentService.IsExecuting)
            {
                string ErrorMessage =
                    WebServiceValidationResources.SetAdjustmentStrategyCannotBeExecutedBecauseAnAdjustmentIsRunning;
                return ErrorMessage;
            }

            return null;
        }
        
        [SuppressMessageAttribute("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private string ValidateRequestForLft(SetAdjustmentStrategyRequest request)
        {
            // Only internal requests are checked here. The service decides whether the requested
            // StartAfterTemperatureChange value is acceptable, and a rejection returns the message
            // about switching off the temperature-change trigger.
            if (request.AdjustmentType == AdjustmentType.Internal && !_adjustmentService.IsStartAfterTemperatureChangeValid(request.InternalAdjustmentConfiguration.StartAfterTemperatureChange))
            {
                string ErrorMessage = WebServiceValidationResources.SetAdjustmentStrategyCannotSwitchOffTemperatureChangeTriggerForLft;
                return ErrorMessage;
            }

            return null;
        }

        private QualityManagement.Adjustment.BaseAdjustmentConfiguration CreateAdjustmentConfigurationFromRequestConfiguration(SetAdjustmentStrategyRequest request)
        {
            // Validate does not check the type itself, so a value outside the three cases throws
            // ArgumentOutOfRangeException here instead of producing an Error response.
            switch (request.AdjustmentType)
            {
                case AdjustmentType.NoAdjustment:
                    return _adjustmentService.CreateEmptyAdjustmentConfiguration(Base.AdjustmentType.None);
                case AdjustmentType.Internal:
                    return this.CreateAndSetInternalAdjustmentConfiguration(request.InternalAdjustmentConfiguration);
                case AdjustmentType.External:
                    return this.CreateAndSetExternalAdjustmentConfiguration(request.ExternalAdjustmentConfiguration);
                default:
                    throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture, "Adjustment type {0} is not supported.", request.AdjustmentType));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private QualityManagement.Adjustment.BaseAdjustmentConfiguration CreateAndSetInternalAdjustmentConfiguration(WebServiceContracts.Adjustment.InternalAdjustmentConfiguration internalAdjustmentConfiguration)
        {
            // Starts from the configuration created from settings, so any property not overwritten
            // below keeps its settings value. The cast throws InvalidCastException if the service
            // returns a different class.
            var adjustmentConfiguration =
                (QualityManagement.Adjustment.InternalAdjustmentConfiguration)_adjustmentService.CreateAdjustmentConfigurationFromSettings(Base.AdjustmentType.Internal);
            adjustmentConfiguration.BlockOnError = internalAdjustmentConfiguration.BlockOnError;
            adjustmentConfiguration.AsFoundActive = internalAdjustmentConfiguration.AsFoundActive;
            adjustmentConfiguration.AsLeftActive = internalAdjustmentConfiguration.AsLeftActive;
            adjustmentConfiguration.StartAfterLeveling = internalAdjustmentConfiguration.StartAfterLeveling;
            adjustmentConfiguration.StartAfterTemperatureChange = internalAdjustmentConfiguration.StartAfterTemperatureChange;
            adjustmentConfiguration.StartTime1 = internalAdjustmentConfiguration.StartTime1;
            adjustmentConfiguration.StartTime2 = internalAdjustmentConfiguration.StartTime2;
            adjustmentConfiguration.StartTime3 = internalAdjustmentConfiguration.StartTime3;
            adjustmentConfiguration.Weekdays = internalAdjustmentConfiguration.Weekdays.ToBlService();
            adjustmentConfiguration.ErrorLimit = internalAdjustmentConfiguration.ErrorLimit;
            adjustmentConfiguration.ErrorLimitUnit = internalAdjustmentConfiguration.ErrorLimitUnit.ToBlService();
            adjustmentConfiguration.WarnLimit = internalAdjustmentConfiguration.WarnLimit;
            // The warning unit is taken from the request only when a warning limit is set. With a
            // null limit, it keeps the unit from settings.
            if (adjustmentConfiguration.WarnLimit != null)
            {
                adjustmentConfiguration.WarnLimitUnit = internalAdjustmentConfiguration.WarnLimitUnit.ToBlService();
            }

            adjustmentConfiguration.ShouldPrintToStrip = internalAdjustmentConfiguration.ShouldPrintToStrip;
            return adjustmentConfiguration;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private QualityManagement.Adjustment.BaseAdjustmentConfiguration CreateAndSetExternalAdjustmentConfiguration(WebServiceContracts.Adjustment.BaseAdjustmentConfiguration externalAdjustmentConfiguration)
        {
            // External starts from an empty configuration and takes only BlockOnError from the
            // request. A null external configuration in the request gives false.
            var adjustmentConfiguration = _adjustmentService.CreateEmptyAdjustmentConfiguration(Base.AdjustmentType.External);
            adjustmentConfiguration.BlockOnError = externalAdjustmentConfiguration != null && externalAdjustmentConfiguration.BlockOnError;
            
            return adjustmentConfiguration;
        }
    }
}
