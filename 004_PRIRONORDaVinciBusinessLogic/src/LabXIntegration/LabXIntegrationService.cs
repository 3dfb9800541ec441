namespace PRIRONOR.DaVinci.BusinessLogic.LabXIntegration
{
    using System;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Service for setting the DisplayUnit and the InfoUnit.
    /// </summary>
    public class LabXIntegrationService : ILabXIntegrationService
    {
        /// <summary>
        /// The loadcellSettings instance.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// The weighing loadcellSettings.
        /// </summary>
        private readonly IDaVinciWeighingService _weighingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXIntegrationService"/> class.
        /// </summary>
        /// <param name="loadcellSettings">The loadcellSettings settings instance.</param>
        /// <param name="weighingService">The weighing loadcellSettings instance.</param>
        public LabXIntegrationService(ILoadcellSettings loadcellSettings, IDaVinciWeighingService weighingService)
        {
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        /// <summary>
        /// A event which is triggered as soon as the DisplayUnit changed.
        /// </summary>
        public event EventHandler<EventArgs> DisplayAndInfoUnitSet;

        /// <summary>
        /// Gets a value indicating whether the InfoUnit is available. The InfoUnit is only available for SmarTrac based terminals.
        /// </summary>
        public bool IsInfoUnitAvailable { get; private set; }

        /// <summary>
        /// Sets the DisplayUnit and the InfoUnit simultaniously.
        /// </summary>
        /// <param name="requestedUnit">Containts information about both DisplayUnit(mandatory), InfoUnit(optional) and <see cref="CustomUnitDefinition"/>(Optional) for pieces Unit.</param>
        public void SetDisplayAndInfoUnit(DisplayAndInfoUnit requestedUnit)
        {
            // Nothing is changed unless the whole request is valid. An invalid request throws and
            // leaves the units and the custom unit untouched.
            var validationString = ValidateDisplayAndInfoUnit(requestedUnit.DisplayUnit, requestedUnit.InfoUnit, requestedUnit.CustomUnitDefinition);
            if (!string.IsNullOrEmpty(validationString))
            {
                throw new ArgumentOutOfRangeException(validationString);
            }

            // Pieces or Custom1 as the display unit means piece counting is active; pieces are realised through Custom1.
            var pieceModeEnabled = requestedUnit.DisplayUnit == WeightUnit.Pieces || requestedUnit.DisplayUnit == WeightUnit.Custom1;
            var displayUnit = requestedUnit.DisplayUnit == WeightUnit.Pieces ? WeightUnit.Custom1 : requestedUnit.DisplayUnit;
            // On XSR terminals an info unit is available only in piece mode with an explicit info
            // unit. On all other terminals it is always available.
            IsInfoUnitAvailable = (pieceModeEnabled && requestedUnit.InfoUnit.HasValue) || !TypeDataSettings.IsXsrTerminal;
            
            // The custom unit is stored before the display unit is set, so that Custom1 already
            // has its definition when it becomes active.
            if (requestedUnit.CustomUnitDefinition != null)
            {
                _loadcellSettings.SetCustomUnit(CustomUnit.CustomUnit1, requestedUnit.CustomUnitDefinition);
            }

            _weighingService.DisplayUnit = displayUnit;
            // Without an info unit, the minor display shows the same unit as the main display.
            _weighingService.InfoUnit = requestedUnit.InfoUnit.HasValue ? requestedUnit.InfoUnit.Value : displayUnit;

            // The event is raised only after both units have been set.
            DisplayAndInfoUnitSet.Raise(this, new EventArgs()); // Notify all clients about the unit change
        }

        /// <summary>
        /// Validates the display unit and the info unit.
        /// </summary>
        /// <param name="displayUnit">The single unit piece which is displayed on the major display and shown on the pan.</param>
        /// <param name="infoUnit">The info unit is the unit which is displayed on the minor display.</param>
        /// <param name="customUnitDefinition">The custom unit definition for the custom unit pieces.</param>
        /// <returns>error string is validaion contains an error, otherwise <c>null</c>.</returns>
        private string ValidateDisplayAndInfoUnit(WeightUnit displayUnit, WeightUnit? infoUnit, CustomUnitDefinition customUnitDefinition)
        {
            var currentToleranceProfile = _weighingService.CurrentToleranceProfile;
            var availableDisplayUnits = _loadcellSettings.AvailableDisplayUnits;
            // With a tolerance profile active, only units allowed by both the load cell and the
            // profile may be displayed.
            if (currentToleranceProfile != null)
            {
                availableDisplayUnits = availableDisplayUnits.Intersect(currentToleranceProfile.AllowedUnits).ToList();
            }

            // Pieces is accepted whenever Custom1 is available, because pieces are realised
            // through Custom1.
            if (availableDisplayUnits.Contains(WeightUnit.Custom1))
            {
                availableDisplayUnits.Add(WeightUnit.Pieces); // Must be allowed as display unit.
            }

            if (!availableDisplayUnits.Contains(displayUnit))
            {
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "The display unit '{0}' is not allowed with the current settings.",
                    displayUnit);
            }

            if (infoUnit.HasValue)
            {
                // Percent is accepted as an info unit even when it is not among the display units.
                if (infoUnit.Value != WeightUnit.Percent && !availableDisplayUnits.Contains(infoUnit.Value))
                {
                    return string.Format(
                        CultureInfo.InvariantCulture, "The info unit '{0}' is not allowed with the current settings.", infoUnit.Value);
                }

                // Pieces is rejected as an info unit even when Custom1 made it available as a
                // display unit.
                if (infoUnit.Value == WeightUnit.Pieces)
                {
                    return "The unit 'Pieces' is not allowed for the info unit.";
                }
            }

            if (customUnitDefinition != null)
            {
                // A custom unit definition is used only for pieces, so its name must be exactly
                // "PCS" (case-sensitive).
                if (customUnitDefinition.Name != "PCS")
                {
                    return "Unit pieces should have the custom unit name PCS";
                }

                string errMsg = ValidationHelper.ValidateCustomUnitDefinitionWithoutNameCheck(customUnitDefinition);
                if (!string.IsNullOrEmpty(errMsg))
                {
                    return errMsg;
                }
            }
            else
            {
                // If no custom unit definition is provided display unit must not be Pieces
                if (displayUnit == WeightUnit.Pieces)
                {
                    return "Custom unit definition cannot be null if display unit is 'Pieces'.";
                }
            }

            return null;
        }
    }
}
