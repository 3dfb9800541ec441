/*
 * Validates and applies a LabX request that sets the balance display unit, an optional info unit
 * and an optional reference weight used for piece counting. CheckParameters builds the permitted
 * units from the loadcell settings, narrowed by the tolerance profile when one is given. It throws
 * InstrumentArgumentException for any unit or reference weight outside those rules.
 * ExecuteWithCheckedParameters maps the request to a DisplayAndInfoUnit, turning a piece-weight
 * request into a custom piece-counting unit built from the reference weight, and hands it to the
 * integration service. The context writer's reference weight is cleared during checking and set
 * again only on that piece-weight path.
 */
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Extensions;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    public class LabXDataSetDisplayUnitProcessor : LabXOperationProcessor<SetDisplayUnitRequest, object>
    {
        private readonly ILabXIntegrationService _labXIntegrationService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IToleranceProfile _toleranceProfile;
        private readonly ILabXContextWriter _contextWriter;

        public LabXDataSetDisplayUnitProcessor(
            ILabXIntegrationService labXIntegrationService,
            ILoadcellSettings loadcellSettings,
            IToleranceProfile toleranceProfile,
            ILabXContextWriter contextWriter)
        {
            _labXIntegrationService = labXIntegrationService;
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            // A null tolerance profile is accepted, and CheckParameters then skips the narrowing
            // by profile units.
            _toleranceProfile = toleranceProfile;
            _contextWriter = contextWriter.ThrowIfNull("contextWriter");
        }

        protected override bool CheckParameters()
        {
            WeightUnit balanceDisplayUnit = Input.BalanceDisplayUnit.ToWeightUnit();
            WeightUnit? infoDisplayUnit = Input.InfoDisplayUnit.ToNullableWeightUnit();
            var allowUnits = _loadcellSettings.AvailableDisplayUnits;

            // Reset before any check, so a rejected request, or one that is not for piece weight,
            // leaves zero here rather than an earlier reference weight.
            _contextWriter.BalanceUnitInputReferenceWeightValue = 0;

            if (_toleranceProfile != null)
            {
                // Keeps only units allowed by both sources, e.g. settings {g, kg,
                // CustomPieceCounting} and profile {g, CustomPieceCounting} leave {g,
                // CustomPieceCounting}.
                allowUnits = allowUnits.Intersect(_toleranceProfile.AllowedUnits).ToList();
            }

            // Pieces counts as allowed only when custom piece counting is in the allowed set.
            if (allowUnits.Contains(WeightUnit.CustomPieceCounting))
            {
                allowUnits.Add(WeightUnit.Pieces);
            }

            if (!allowUnits.Contains(balanceDisplayUnit))
            {
                Log.Error(
                    "SetDisplayUnit failed. The display unit '" + balanceDisplayUnit +
                    "' is not allowed with the current settings.");
                throw new InstrumentArgumentException();
            }

            // An info unit of Any means no info unit and skips the allowed-unit check.
            if (infoDisplayUnit.HasValue && infoDisplayUnit.Value != WeightUnit.Any &&
                !allowUnits.Contains(infoDisplayUnit.Value))
            {
                Log.Error(
                    "SetDisplayUnit failed. The info unit '" + infoDisplayUnit.Value +
                    "' is not allowed with the current settings.");
                throw new InstrumentArgumentException();
            }

            // Pieces is rejected as an info unit even when it is allowed for display; a disallowed
            // Pieces already failed above with the generic message.
            if (infoDisplayUnit.HasValue && infoDisplayUnit.Value == WeightUnit.Pieces)
            {
                Log.Error("SetDisplayUnit failed. The unit 'Pieces' is not allowed for the info unit.");
                throw new InstrumentArgumentException();
            }

            if (Input.ReferenceWeight != null)
            {
                decimal referenceWeightValue = Input.ReferenceWeight.Value.ToDecimal();
                WeightUnit referenceWeightUnit = Input.ReferenceWeight.Unit.ToWeightUnit();
                if (referenceWeightValue.IsSame(0m))
                {
                    Log.Error("SetDisplayUnit failed. The reference weight cannot be zero.");
                    throw new InstrumentArgumentException();
                }

                // The reference weight must be expressed as AbsoluteWeight, and that unit must
                // also be allowed; any other unit fails here.
                if (!allowUnits.Contains(referenceWeightUnit) || referenceWeightUnit != WeightUnit.AbsoluteWeight)
                {
                    Log.Error(
                        "SetDisplayUnit failed. The reference weight unit '" + referenceWeightUnit + "' is not allowed.");
                    throw new InstrumentArgumentException();
                }

                // The helper returns a message only when the value is unusable for piece counting;
                // null or empty means accepted.
                string errormessage =
                    PRIRONOR.DaVinci.BusinessLogic.Helpers.ValidationHelper.ValidateReferenceWeightForPieceCounting(
                        referenceWeightValue, referenceWeightUnit);
                if (!string.IsNullOrEmpty(errormessage))
                {
                    Log.Error("SetDisplayUnit failed. The reference weight value '" + referenceWeightValue + "' is not valid: " + errormessage);
                    throw new InstrumentArgumentException();
                }
            }
            else if (balanceDisplayUnit == WeightUnit.Pieces)
            {
                Log.Error("Reference weight cannot be null if display unit is 'Pieces'.");
                throw new InstrumentArgumentException();
            }

            return true;
        }

        protected override void ExecuteWithCheckedParameters()
        {
            try
            {
                WeightUnit balanceDisplayUnit = Input.BalanceDisplayUnit.ToWeightUnit();
                WeightUnit? infoDisplayUnit = null;
                CustomUnitDefinition customUnitDefinition = null;
                
                // For piece weight, the reference weight is stored in the context and wrapped in a
                // custom unit definition, and CustomPieceCounting replaces the converted unit as
                // the display unit.
                if (Input.BalanceDisplayUnit == MassUnit.PieceWeight)
                {
                    decimal referenceWeightValue = Input.ReferenceWeight.Value.ToDecimal();
                    _contextWriter.BalanceUnitInputReferenceWeightValue = referenceWeightValue;
                    customUnitDefinition =
                        CustomUnitHelper.CreatePieceCountingCustomUnitDefinition(referenceWeightValue);
                    balanceDisplayUnit = WeightUnit.CustomPieceCounting;
                }
                // Any leaves the info unit null, so the DisplayAndInfoUnit carries no info unit.
                if (Input.InfoDisplayUnit != MassUnit.Any)
                {
                    infoDisplayUnit = Input.InfoDisplayUnit.ToWeightUnit();
                }

                DisplayAndInfoUnit displayAndInfoUnit =
                    new DisplayAndInfoUnit(balanceDisplayUnit, infoDisplayUnit, customUnitDefinition);
                _labXIntegrationService.SetDisplayAndInfoUnit(displayAndInfoUnit);
            }
            catch (SpectraException e)
            {
                // Failures from the integration service surface to the caller only as
                // InstrumentInvalidOperationException; the original exception is kept in the log.
                Log.Error("SetDisplayUnit failed.", e);
                throw new InstrumentInvalidOperationException();
            }
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof (LabXDataSetDisplayUnitProcessor));
    }
}
