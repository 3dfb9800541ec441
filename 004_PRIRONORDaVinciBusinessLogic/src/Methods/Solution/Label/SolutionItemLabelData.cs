/*
 * Builds the text printed on labels for a solution item: a first weighing of solute, an optional
 * second weighing of solvent, and the solution task and method behind them. GetFieldValue and
 * GetFieldLabel each switch on a LabelFieldId, handle the solution-specific ids here and pass
 * every other id to the WeighingResultItemLabelData base class. A missing value prints as the
 * placeholder "---", and units and fixed words come from the injected localization. Solute fields
 * read the item's first result and solvent fields its second one through one shared set of
 * helpers, and dosing-head details appear only when a result also supplies a dosing head result.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Label
{
    /// <summary>
    /// Data which can be used to generate a label for a <see cref="ISolutionItem"/>.
    /// </summary>
    public class SolutionItemLabelData : WeighingResultItemLabelData
    {
        /// <summary>
        /// Item whose weighing results, targets, tolerances and task supply every value this class
        /// prints; the same item is also handed to the base class.
        /// </summary>
        private readonly ISolutionItem _item;
        /// <summary>
        /// Translates the bracketed text keys used for units, tolerance states and dosing-head id
        /// captions.
        /// </summary>
        private readonly ILocalization _localization;
        /// <summary>
        /// Supplies the date format used for the solution's expiry and production dates.
        /// </summary>
        private readonly IBalanceSettings _balanceSettings;

        /// <summary>
        /// The base class receives the same item and the parent label data, so fields not handled
        /// here still resolve against this item and its parent.
        /// </summary>
        public SolutionItemLabelData(ISolutionItem item, ILabelData<LabelFieldId> parentData, ILocalization localization, IBalanceSettings balanceSettings) : base(item, parentData)
        {
            // Each dependency goes through ParameterHelper.ThrowIfNull, and its return value is
            // what gets stored.
            _item = ParameterHelper.ThrowIfNull(item, "item");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _balanceSettings = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
        }

        /// <see cref="ILabelData.GetFieldValue"/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GetFieldValue(LabelFieldId textFieldId, LabelPrintVariables printVariables)
        {
            // The two results are cast with "as", so a result of another type, or a missing second
            // result, gives null here instead of throwing; the dosing-head helpers then print
            // "---".
            var dosingHeadResultProvider = _item.Result as IDosingHeadResultProvider;
            var dosingHeadResultProviderOfSecondStep = _item.ResultOfSecondWeighingStep as IDosingHeadResultProvider;

            // Dosing-head results are pulled out once before the switch and are computed for every
            // field id, whether or not that field uses them.
            var dosingHeadResult = dosingHeadResultProvider == null ? null : dosingHeadResultProvider.DosingHeadResult;
            var dosingHeadResultOfSecondStep = dosingHeadResultProviderOfSecondStep == null ? null : dosingHeadResultProviderOfSecondStep.DosingHeadResult;

            // Dosing duration is only known when a result is a dosing weighing result; these casts
            // give null for plain weighing results, and the duration cases print "---" for them.
            var soluteWeightResult = _item.Result as IDosingWeighingResult;
            var solventWeightResult = _item.ResultOfSecondWeighingStep as IDosingWeighingResult;

            switch (textFieldId)
            {
                case LabelFieldId.SamplePosition:
                    // NumberHelper.ToString can return null, and the null-coalescing operator
                    // turns that into the placeholder.
                    return NumberHelper.ToString(_item.SamplePosition) ?? "---";

                case LabelFieldId.SolutionExpiryDate:
                    // The task is cast directly to ISolutionTask, so a task of another type throws
                    // InvalidCastException instead of printing "---". The date is formatted with
                    // the balance's date format, converted to a western pattern first.
                    return PrintHelper.FormatDate(((ISolutionTask)_item.Task).ExpiryDate, _balanceSettings.GetDateFormatAsWesternDateFormat());

                case LabelFieldId.SolutionProductionDate:
                    return PrintHelper.FormatDate(((ISolutionTask)_item.Task).ProductionDate, _balanceSettings.GetDateFormatAsWesternDateFormat());

                case LabelFieldId.SoluteTargetWeight:
                    // Format("---") prints the placeholder when the weight holds no value.
                    return _item.TargetWeightSolute.Format("---");

                case LabelFieldId.SolventTargetWeight:
                    return _item.TargetWeightSolvent.Format("---");

                case LabelFieldId.SoluteMolMass:
                    return GetMolarMassLabelValue(_item.MolarMass);

                case LabelFieldId.SolutePurity:
                    return GetPurityLabelValue(_item.Purity);

                case LabelFieldId.SoluteUpperTolerance:
                    return _item.UpperTolerance.Format("---");

                case LabelFieldId.SoluteLowerTolerance:
                    return _item.LowerTolerance.Format("---");

                case LabelFieldId.SoluteToleranceState:
                    // InTolerance is a nullable flag: null means no tolerance result and prints
                    // "---", true and false pick the inside and outside texts.
                    if (_item.InTolerance == null)
                    {
                        return "---";
                    }

                    return _localization.Translate(_item.InTolerance.Value ? "{LabelPrintoutLabelFieldIdInToleranceInside}" : "{LabelPrintoutLabelFieldIdInToleranceOutside}");

                case LabelFieldId.SolutionTargetWeight:
                    // The solution target weight is the one weight here formatted with an explicit
                    // unit, taken from TargetWeightSolutionUnit on the item.
                    return _item.TargetWeightSolution.Format("---", _item.TargetWeightSolutionUnit);

                case LabelFieldId.SolutionActualWeight:
                    return _item.ActualWeightSolution.Format("---");

                case LabelFieldId.SolutionTargetConcentration:
                    // The method decides the unit text: volumetric target concentrations use the
                    // volumetric unit, every other unit type uses the solution or stock-solution
                    // unit.
                    var solutionMethod = (ISolutionMethod)_item.Task.Method;
                    var targetConcentrationString = _item.TargetConcentration.Format("---");
                    string targetConcentrationUnit;
                    if (solutionMethod.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric)
                    {
                        targetConcentrationUnit = GetVolumetricConcentrationUnitLabel(solutionMethod);
                    }
                    else
                    {
                        targetConcentrationUnit = GetConcentrationUnitLabel(solutionMethod);
                    }

                    // The unit is appended only to a real number, so a missing concentration
                    // prints "---" and not "--- mg/l"-style text.
                    if (targetConcentrationString != "---")
                    {
                        return StringHelper.Format("{0} {1}", targetConcentrationString, targetConcentrationUnit);
                    }

                    return "---";

                case LabelFieldId.SolutionDilutionFactor:
                    // Same null-to-placeholder pattern as the sample position, used for the
                    // dilution factor.
                    return NumberHelper.ToString(_item.DilutionFactor) ?? "---";

                case LabelFieldId.SolutionConcentrationTolerance:
                    var concentrationTolerance = _item.ConcentrationTolerance.Format("---");
                    if (concentrationTolerance != "---")
                    {
                        // The concentration tolerance is always labelled with the translated
                        // percent unit, whatever the concentration unit is.
                        return StringHelper.Format("{0} {1}", concentrationTolerance, _localization.Translate("{GlobalConcentrationUnitPercent}"));
                    }
                    return "---";

                case LabelFieldId.SolutionActualConcentration:
                    var actualConcentration = _item.ActualConcentration.Format("---");
                    if (actualConcentration != "---")
                    {
                        // TrimEnd drops the trailing space when the unit label is empty; for
                        // example a value "2.5" with an empty stock-solution unit gives "2.5 " and
                        // then "2.5".
                        return StringHelper.Format("{0} {1}", actualConcentration, GetConcentrationUnitLabel((ISolutionMethod)_item.Task.Method)).TrimEnd();
                    }
                    return "---";

                case LabelFieldId.SolutionConcentrationToleranceState:
                    // Only ConcentrationState.Ok prints the "ok" text; every other state prints
                    // the "not ok" text, so there is no placeholder for this field.
                    return _item.ConcentrationState == ConcentrationState.Ok
                               ? _localization.Translate("{GlobalConcentrationStateOk}")
                               : _localization.Translate("{GlobalConcentrationStateNotOk}");

                case LabelFieldId.SolutionVolumetricConcentration:
                    var actualVolumetricConcentration = _item.ActualVolumetricConcentration.Format("---");
                    if (actualVolumetricConcentration != "---")
                    {
                        // The actual volumetric concentration always uses the volumetric unit,
                        // unlike the target concentration, which picks its unit from the method's
                        // unit type.
                        return StringHelper.Format("{0} {1}", actualVolumetricConcentration, GetVolumetricConcentrationUnitLabel((ISolutionMethod)_item.Task.Method));
                    }
                    return "---";

                case LabelFieldId.SolutionDensity:
                    // Density prints only when the method marks the solution density as definable;
                    // otherwise "---" comes back without reading DensityOfSolution.
                    if (!((ISolutionMethod)_item.Task.Method).IsDensityOfSolutionDefinable)
                    {
                        return "---";
                    }

                    // The raw density value is printed with the translated grams-per-millilitre
                    // unit and no precision formatting.
                    return StringHelper.Format("{0} {1}", _item.DensityOfSolution.Value, _localization.Translate("{DosingHeadUnitGramPerMilliliter}"));

                case LabelFieldId.SolutionSamplePosition:
                    // This field prints the same sample position as SamplePosition above, through
                    // StringHelper.Format instead of NumberHelper.ToString.
                    return _item.SamplePosition == null ? "---" : StringHelper.Format("{0}", _item.SamplePosition.Value);

                case LabelFieldId.SoluteWeight:
                    // Solute weights come from the first weighing result, which is read without a
                    // null check.
                    return _item.Result.NetWeight.Format("---");

                case LabelFieldId.SolventWeight:
                    // The solvent weighing step can be absent, so the second result is checked for
                    // null before its weight is read.
                    return _item.ResultOfSecondWeighingStep == null ? "---" : _item.ResultOfSecondWeighingStep.NetWeight.Format("---");

                case LabelFieldId.SoluteTareWeight:
                    return _item.Result.TareWeight.Format("---");

                case LabelFieldId.SolventTareWeight:
                    return _item.ResultOfSecondWeighingStep == null ? "---" : _item.ResultOfSecondWeighingStep.TareWeight.Format("---");

                case LabelFieldId.SoluteDosingDuration:
                    // The duration in seconds is followed by the translated seconds unit, for
                    // example 12 and "s" give "12 s".
                    return soluteWeightResult == null ? "---" : StringHelper.Format("{0} {1}", NumberHelper.ToString(soluteWeightResult.DosingDurationInS), _localization.Translate("{StripPrintoutTaskItemUnitSecond}"));

                case LabelFieldId.SolventDosingDuration:
                    return solventWeightResult == null ? "---" : StringHelper.Format("{0} {1}", NumberHelper.ToString(solventWeightResult.DosingDurationInS), _localization.Translate("{StripPrintoutTaskItemUnitSecond}"));

                case LabelFieldId.SolventDosingHeadInfoSubstance:
                    // The solvent dosing-head cases below use the second step's dosing head
                    // result, and the solute cases further down use the first; both groups share
                    // the same helpers.
                    return GetDosingHeadInfoSubstanceLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoLotId:
                    return GetDosingHeadInfoLotIdLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoFillingDate:
                    return GetDosingHeadInfoFillingDateLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoExpiryDate:
                    return GetDosingHeadInfoExpiryDateLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoId1:
                    return GetDosingHeadInfoId1LabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoId2:
                    return GetDosingHeadInfoId2LabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoId3:
                    return GetDosingHeadInfoId3LabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoMolarMass:
                    return GetDosingHeadInfoMolarMassLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoPurity:
                    return GetDosingHeadInfoPurityLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoLiquidDensity:
                    return GetDosingHeadInfoLiquidDensityLabelValue(dosingHeadResultOfSecondStep);

                case LabelFieldId.SoluteDosingHeadInfoSubstance:
                    return GetDosingHeadInfoSubstanceLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoLotId:
                    return GetDosingHeadInfoLotIdLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoFillingDate:
                    return GetDosingHeadInfoFillingDateLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoExpiryDate:
                    return GetDosingHeadInfoExpiryDateLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoId1:
                    return GetDosingHeadInfoId1LabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoId2:
                    return GetDosingHeadInfoId2LabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoId3:
                    return GetDosingHeadInfoId3LabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoMolarMass:
                    return GetDosingHeadInfoMolarMassLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoPurity:
                    return GetDosingHeadInfoPurityLabelValue(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoLiquidDensity:
                    return GetDosingHeadInfoLiquidDensityLabelValue(dosingHeadResult);

                default:
                    // Ids not listed above, such as the general weighing fields, fall through to
                    // the base class.
                    return base.GetFieldValue(textFieldId, printVariables);
            }
        }

        /// <see cref="ILabelData.GetFieldLabel"/>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override string GetFieldLabel(LabelFieldId textFieldId)
        {
            var dosingHeadResultProvider = _item.Result as IDosingHeadResultProvider;
            var dosingHeadResultProviderOfSecondStep = _item.ResultOfSecondWeighingStep as IDosingHeadResultProvider;

            var dosingHeadResult = dosingHeadResultProvider == null ? null : dosingHeadResultProvider.DosingHeadResult;
            var dosingHeadResultOfSecondStep = dosingHeadResultProviderOfSecondStep == null ? null : dosingHeadResultProviderOfSecondStep.DosingHeadResult;

            switch (textFieldId)
            {
                case LabelFieldId.SolutionExpiryDate:
                    // The solution expiry and production dates reuse the captions of the general
                    // ExpiryDate and ProductionDate fields.
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(LabelFieldId.ExpiryDate);

                case LabelFieldId.SolutionProductionDate:
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(LabelFieldId.ProductionDate);

                // These ids have a fixed caption, which is the translation of the id itself.
                case LabelFieldId.SamplePosition:
                case LabelFieldId.SoluteTargetWeight:
                case LabelFieldId.SolventTargetWeight:
                case LabelFieldId.SoluteUpperTolerance:
                case LabelFieldId.SoluteLowerTolerance:
                case LabelFieldId.SoluteToleranceState:
                case LabelFieldId.SolutionTargetWeight:
                case LabelFieldId.SolutionActualWeight:
                case LabelFieldId.SolutionTargetConcentration:
                case LabelFieldId.SolutionConcentrationTolerance:
                case LabelFieldId.SolutionActualConcentration:
                case LabelFieldId.SolutionConcentrationToleranceState:
                case LabelFieldId.SolutionVolumetricConcentration:
                case LabelFieldId.SolutionDensity:
                case LabelFieldId.SolutionSamplePosition:
                case LabelFieldId.SoluteWeight:
                case LabelFieldId.SolventWeight:
                case LabelFieldId.SoluteTareWeight:
                case LabelFieldId.SolventTareWeight:
                case LabelFieldId.SoluteDosingDuration:
                case LabelFieldId.SolventDosingDuration:
                case LabelFieldId.SoluteMolMass:
                case LabelFieldId.SolutePurity:
                case LabelFieldId.SolutionDilutionFactor:
                case LabelFieldId.SoluteDosingHeadInfoSubstance:
                case LabelFieldId.SoluteDosingHeadInfoLotId:
                case LabelFieldId.SoluteDosingHeadInfoFillingDate:
                case LabelFieldId.SoluteDosingHeadInfoExpiryDate:
                case LabelFieldId.SoluteDosingHeadInfoMolarMass:
                case LabelFieldId.SoluteDosingHeadInfoPurity:
                case LabelFieldId.SoluteDosingHeadInfoLiquidDensity:
                case LabelFieldId.SolventDosingHeadInfoSubstance:
                case LabelFieldId.SolventDosingHeadInfoLotId:
                case LabelFieldId.SolventDosingHeadInfoFillingDate:
                case LabelFieldId.SolventDosingHeadInfoExpiryDate:
                case LabelFieldId.SolventDosingHeadInfoMolarMass:
                case LabelFieldId.SolventDosingHeadInfoPurity:
                case LabelFieldId.SolventDosingHeadInfoLiquidDensity:
                    return MethodsValueTranslator.TranslateLabelPrintoutEnum(textFieldId);

                case LabelFieldId.SoluteDosingHeadInfoId1:
                    // The three dosing-head id fields are captioned with the id names stored on
                    // the dosing head result, so their captions change with the dosing head used.
                    return GetSoluteDosingHeadInfoId1Label(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoId2:
                    return GetSoluteDosingHeadInfoId2Label(dosingHeadResult);

                case LabelFieldId.SoluteDosingHeadInfoId3:
                    return GetSoluteDosingHeadInfoId3Label(dosingHeadResult);

                case LabelFieldId.SolventDosingHeadInfoId1:
                    return GetSolventDosingHeadInfoId1Label(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoId2:
                    return GetSolventDosingHeadInfoId2Label(dosingHeadResultOfSecondStep);

                case LabelFieldId.SolventDosingHeadInfoId3:
                    return GetSolventDosingHeadInfoId3Label(dosingHeadResultOfSecondStep);

                default:
                    // Other ids get their caption from the base class, matching the fallback in
                    // GetFieldValue.
                    return base.GetFieldLabel(textFieldId);
            }
        }

        /// <summary>
        /// Appends the translated g/mol unit to the formatted molar mass, or returns "---" when
        /// Format gives the placeholder.
        /// </summary>
        private string GetMolarMassLabelValue(ValueWithPrecision molarMass)
        {
            var molarMassString = molarMass.Format("---");
            if (molarMassString != "---")
            {
                return StringHelper.Format("{0} {1}", molarMassString, _localization.Translate("{StripPrintoutTaskUnitGramPerMol}"));
            }

            return "---";
        }

        /// <summary>
        /// Same pattern as the molar mass, with the translated percent unit.
        /// </summary>
        private string GetPurityLabelValue(ValueWithPrecision purity)
        {
            var purityString = purity.Format("---");
            if (purityString != "---")
            {
                return StringHelper.Format("{0} {1}", purityString, _localization.Translate("{StripPrintoutTaskUnitPercent}"));
            }

            return "---";
        }

        /// <summary>
        /// Plain solutions translate the method's concentration unit enum; any other solution type
        /// uses the stock-solution unit text as stored on the method, without translation.
        /// </summary>
        private static string GetConcentrationUnitLabel(ISolutionMethod solutionMethod)
        {
            return (solutionMethod.SolutionType == SolutionType.Solution)
                       ? MethodsValueTranslator.Translate(solutionMethod.ConcentrationUnit)
                       : solutionMethod.StockSolutionConcentrationUnit;
        }

        /// <summary>
        /// Translates the method's volumetric concentration unit into its display text.
        /// </summary>
        private static string GetVolumetricConcentrationUnitLabel(ISolutionMethod solutionMethod)
        {
            var volumetricConcentrationUnit = solutionMethod.VolumetricConcentrationUnit;
            return MethodsValueTranslator.Translate(volumetricConcentrationUnit);
        }
        
        /// <summary>
        /// Both a missing dosing head result and a missing substance name print "---".
        /// </summary>
        private static string GetDosingHeadInfoSubstanceLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.SubstanceName == null)
            {
                return "---";
            }

            return dosingHeadResult.SubstanceName;
        }

        private static string GetDosingHeadInfoLotIdLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.LotId == null)
            {
                return "---";
            }

            return dosingHeadResult.LotId;
        }

        /// <summary>
        /// Filling and expiry dates are nullable; when set, they are printed with ToDateTimeString.
        /// </summary>
        private static string GetDosingHeadInfoFillingDateLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.HeadFillingDate == null)
            {
                return "---";
            }

            return dosingHeadResult.HeadFillingDate.Value.ToDateTimeString();
        }

        private static string GetDosingHeadInfoExpiryDateLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.ExpiryDate == null)
            {
                return "---";
            }

            return dosingHeadResult.ExpiryDate.Value.ToDateTimeString();
        }

        /// <summary>
        /// Returns the solute caption built from the first id name, or "---" when there is no
        /// dosing head result or no name for that id.
        /// </summary>
        private string GetSoluteDosingHeadInfoId1Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id1Name == null)
            {
                return "---";
            }

            return GetSoluteDosingHeadInfoIdLabel(dosingHeadResult.Id1Name);
        }

        private string GetSoluteDosingHeadInfoId2Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id2Name == null)
            {
                return "---";
            }

            return GetSoluteDosingHeadInfoIdLabel(dosingHeadResult.Id2Name);
        }

        private string GetSoluteDosingHeadInfoId3Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id3Name == null)
            {
                return "---";
            }

            return GetSoluteDosingHeadInfoIdLabel(dosingHeadResult.Id3Name);
        }

        /// <summary>
        /// The id name is passed as an argument to the translated caption text for solute
        /// dosing-head ids, so one text key serves all three ids.
        /// </summary>
        private string GetSoluteDosingHeadInfoIdLabel(string id)
        {
            return StringHelper.Format(_localization.Translate("{LabelPrintoutLabelFieldIdSoluteDosingHeadInfoId}", new object[]{id}));
        }

        /// <summary>
        /// Mirrors the solute caption helpers but uses the solvent caption text key.
        /// </summary>
        private string GetSolventDosingHeadInfoId1Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id1Name == null)
            {
                return "---";
            }

            return GetSolventDosingHeadInfoIdLabel(dosingHeadResult.Id1Name);
        }

        private string GetSolventDosingHeadInfoId2Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id2Name == null)
            {
                return "---";
            }

            return GetSolventDosingHeadInfoIdLabel(dosingHeadResult.Id2Name);
        }

        private string GetSolventDosingHeadInfoId3Label(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Id3Name == null)
            {
                return "---";
            }

            return GetSolventDosingHeadInfoIdLabel(dosingHeadResult.Id3Name);
        }

        private string GetSolventDosingHeadInfoIdLabel(string id)
        {
            return StringHelper.Format(_localization.Translate("{LabelPrintoutLabelFieldIdSolventDosingHeadInfoId}", new object[]{id}));
        }

        /// <summary>
        /// Unlike the caption helpers, the value helpers check only the dosing head result for
        /// null; the id value itself is printed as given.
        /// </summary>
        private static string GetDosingHeadInfoId1LabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null)
            {
                return "---";
            }

            return StringHelper.Format("{0}", dosingHeadResult.Id1Value);
        }

        private static string GetDosingHeadInfoId2LabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null)
            {
                return "---";
            }

            return StringHelper.Format("{0}", dosingHeadResult.Id2Value);
        }

        private static string GetDosingHeadInfoId3LabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null)
            {
                return "---";
            }

            return StringHelper.Format("{0}", dosingHeadResult.Id3Value);
        }

        /// <summary>
        /// A set molar mass is printed with the translated g/mol unit, the same unit as the item's
        /// own molar mass field.
        /// </summary>
        private string GetDosingHeadInfoMolarMassLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.MolarMass == null)
            {
                return "---";
            }

            return StringHelper.Format("{0} {1}", dosingHeadResult.MolarMass.Value, _localization.Translate("{StripPrintoutTaskUnitGramPerMol}"));
        }

        /// <summary>
        /// A set purity is printed with the translated percent unit.
        /// </summary>
        private string GetDosingHeadInfoPurityLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Purity == null)
            {
                return "---";
            }

            return StringHelper.Format("{0} {1}", dosingHeadResult.Purity.Value, _localization.Translate("{StripPrintoutTaskUnitPercent}"));
        }

        /// <summary>
        /// A set density is printed with the translated grams-per-millilitre unit, the same unit as
        /// the solution density field.
        /// </summary>
        private string GetDosingHeadInfoLiquidDensityLabelValue(IDosingHeadResult dosingHeadResult)
        {
            if (dosingHeadResult == null || dosingHeadResult.Density == null)
            {
                return "---";
            }

            return StringHelper.Format("{0} {1}", dosingHeadResult.Density, _localization.Translate("{DosingHeadUnitGramPerMilliliter}"));
        }
    }
}
