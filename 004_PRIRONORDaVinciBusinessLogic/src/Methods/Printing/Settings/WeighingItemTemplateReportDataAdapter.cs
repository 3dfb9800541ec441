/*
 * Turns a weighing item template into printable strings and flags for the settings printout,
 * covering result IDs, targets, tolerances, piece counting, formulation, dosing and solution data.
 * The constructor casts the template and its method once to each method-specific interface, and
 * keeps a null field for every interface that does not apply. Each getter then tests its field and
 * returns formatted text, or an empty or not-defined value. Empty results pass through
 * GlobalStrings.GetNotAvailableCheckedString. Weight values use the virtual CustomUnitDefinition,
 * which derived classes can override, as they can MethodSpecificTemplateParts.
 */
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    /// <summary>
    ///   Report data adapter specialized for weighing item templates.
    ///   <para/>
    ///   Most of the methods contain general "if-else" stuff, so the more general case with many shared stuff has been put here, while method specific stuff is placed in deriving classes.
    /// </summary>
    public class WeighingItemTemplateReportDataAdapter : ReportDataAdapter
    {
        #region Constructors and destructors

        /// <summary>
        /// Each as-cast leaves its field null when the template or its method lacks that interface.
        /// Several fields can be set at once if a template implements more than one interface.
        /// Because itemTemplate.Method is read here, a null template throws at construction.
        /// </summary>
        public WeighingItemTemplateReportDataAdapter(IWeighingItemTemplate itemTemplate)
        {
            _itemTemplate = itemTemplate;
            _weighingResultItemTemplate = _itemTemplate as IWeighingResultItemTemplate;
            _simpleFormulationItemTemplate = _itemTemplate as ISimpleFormulationItemTemplate;
            _pieceCountingItemTemplate = _itemTemplate as IPieceCountingItemTemplate;
            _sqcWeighingMethod = _itemTemplate as ISqcWeighingItemTemplate;
            _automatedDosingItemTemplate = _itemTemplate as IAutomatedDosingItemTemplate;
            _solutionItemTemplate = itemTemplate as ISolutionItemTemplate;
            _simpleFormulationMethod = _itemTemplate.Method as ISimpleFormulationMethod;
            _pieceCountingMethod = _itemTemplate.Method as IPieceCountingMethod;
            _automatedDosingMethod = _itemTemplate.Method as IAutomatedDosingMethod;
            _solutionMethod = itemTemplate.Method as ISolutionMethod;
            _method = _itemTemplate.Method;
        }
        #endregion

        #region Public members

        public bool RequiresTargetWeightAndTolerancesDefinition
        {
            // This follows the method's IsSmartTracEnabled flag, not anything stored on the
            // template.
            get { return _method.IsSmartTracEnabled; }
        }

        public bool IsPieceCounting
        {
            // This tests the method cast, while ReferenceNumberOfPieces and
            // AverageWeightForOnePiece test the template cast, so the flag and those values can
            // disagree.
            get { return _pieceCountingMethod != null; }
        }

        public bool IsSqc
        {
            // The field tested holds the SQC item template, not a method, despite its name.
            get { return _sqcWeighingMethod != null; }
        }

        public bool IsAutomatedDosing
        {
            get { return _automatedDosingMethod != null; }
        }

        public bool IsSolution
        {
            get { return _solutionMethod != null; }
        }

        public bool IsMolarMassMandatory
        {
            // This is false for any method that is not simple formulation; otherwise it mirrors
            // the method's own flag, as do the two properties below.
            get { return _simpleFormulationMethod != null && _simpleFormulationMethod.IsMolarMassMandatory; }
        }

        public bool IsPurityMandatory
        {
            get { return _simpleFormulationMethod != null && _simpleFormulationMethod.IsPurityMandatory; }
        }

        public bool IsTargetConcentrationMandatory
        {
            get { return _simpleFormulationMethod != null && _simpleFormulationMethod.IsTargetConcentrationMandatory; }
        }

        public string ResultId
        {
            get
            {
                // Falls back to ResultIdDefault when ResultIdValue1 is null or empty. For example,
                // a value of "" with a default of "Sample" gives "Sample". A template without
                // result data yields an empty string passed to the checker.
                var resultId = GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate == null
                    ? string.Empty
                    : string.IsNullOrEmpty(_weighingResultItemTemplate.ResultIdValue1)
                        ? _weighingResultItemTemplate.ResultIdDefault
                        : _weighingResultItemTemplate.ResultIdValue1);
                return resultId;
            }
        }

        public string ResultIdValue1
        {
            get
            {
                // Unlike ResultId, there is no default fallback. The raw value passes through the
                // checker twice, once inside the branch and once around the whole expression.
                var resultId = GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate == null
                        ? string.Empty
                        : GlobalStrings.GetNotAvailableCheckedString(_weighingResultItemTemplate.ResultIdValue1));
                return resultId;
            }
        }

        public string ResultIdValue2
        {
            get
            {
                var resultId = GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate == null
                        ? string.Empty
                        : GlobalStrings.GetNotAvailableCheckedString(_weighingResultItemTemplate.ResultIdValue2));
                return resultId;
            }
        }

        public string ResultIdValue3
        {
            get
            {
                var resultId = GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate == null
                        ? string.Empty
                        : GlobalStrings.GetNotAvailableCheckedString(_weighingResultItemTemplate.ResultIdValue3));
                return resultId;
            }
        }

        public string ReferenceNumberOfPieces
        {
            get
            {
                if (_pieceCountingItemTemplate == null)
                {
                    // A template that is not a piece-counting template gets ValueNotDefined
                    // instead of a number.
                    return ValueNotDefined;
                }

                return NumberHelper.ToString(_pieceCountingItemTemplate.ReferenceNumberOfPieces);
            }
        }

        public string AverageWeightForOnePiece
        {
            get
            {
                if (_pieceCountingItemTemplate == null)
                {
                    return ValueNotDefined;
                }

                // ValueNotDefined is passed to Format as the text to use as its fallback.
                return _pieceCountingItemTemplate.AverageWeightForOnePiece.Format(ValueNotDefined);
            }
        }

        public string DisplayUnit
        {
            get
            {
                if (_itemTemplate == null)
                {
                    return string.Empty;
                }

                // This uses the virtual CustomUnitDefinition, so an override in a derived class
                // changes how custom display units are named.
                return _itemTemplate.DisplayUnit.GetStringValue(CustomUnitDefinition);
            }
        }

        public string SubstanceName
        {
            get
            {
                // A template that is not a dosing template gives an empty name, which goes through
                // the same checker as a missing name.
                var name = _automatedDosingItemTemplate != null ? _automatedDosingItemTemplate.SubstanceName : string.Empty;
                return GlobalStrings.GetNotAvailableCheckedString(name);
            }
        }

        public string TargetWeight
        {
            get
            {
                // The target is formatted in the unit stored with it, with CustomUnitDefinition
                // for custom units. The checker receives an empty string when there is no result
                // template or no target.
                return GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate != null && _weighingResultItemTemplate.TargetWeight != null
                        ? ReportDataAdapter.FormatWeight(_weighingResultItemTemplate.TargetWeight.Value, _weighingResultItemTemplate.TargetWeight.Unit, CustomUnitDefinition)
                        : string.Empty );
            }
        }

        public bool HasTargetWeightSet
        {
            get
            {
                // This uses the same condition as TargetWeight, so callers can tell a real target
                // from the placeholder text.
                return _weighingResultItemTemplate != null && _weighingResultItemTemplate.TargetWeight != null;
            }
        }

        public string MolarMass
        {
            get
            {
                if (_simpleFormulationItemTemplate == null)
                {
                    return ValueNotDefined;
                }

                // Invariant culture plus the literal "g/mol" gives culture-independent output; for
                // example, 58.44 prints as "58.44 g/mol" in any locale. SolutionMolarMass, by
                // contrast, uses a translated unit token.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", _simpleFormulationItemTemplate.MolarMass, "g/mol");
            }
        }

        public string Purity
        {
            get
            {
                if (_simpleFormulationItemTemplate == null)
                {
                    return ValueNotDefined;
                }

                // This has the same invariant formatting as MolarMass, with a literal percent
                // sign.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", _simpleFormulationItemTemplate.Purity, "%");
            }
        }

        public string TargetConcentration
        {
            get
            {
                // The value comes from the simple-formulation template but the unit comes from the
                // method. The GetFormattedConcentration overload is picked at compile time from
                // the type of ConcentrationUnit.
                return
                     GlobalStrings.GetNotAvailableCheckedString(_simpleFormulationItemTemplate == null
                         ? string.Empty
                         : GetFormattedConcentration(_simpleFormulationItemTemplate.TargetConcentration.Value,
                          _simpleFormulationMethod.ConcentrationUnit));
            }
        }

        public bool IsSolutionTargetConcentrationDefinable
        {
            get { return _solutionMethod != null && _solutionMethod.IsTargetConcentrationDefinable; }
        }

        public string SolutionTargetConcentration
        {
            get
            {
                // The concentration value comes from the solution template and the unit from the
                // solution method.
                return
                    GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.TargetConcentration != null
                        ? GetFormattedConcentration(_solutionItemTemplate.TargetConcentration.Value, _solutionMethod.ConcentrationUnit)
                        : string.Empty);
            }
        }

        public bool IsDilutionFactorDefinable
        {
            get { return _solutionMethod != null && _solutionMethod.IsDilutionFactorDefinable; }
        }

        public string DilutionFactor
        {
            get
            {
                // The result is empty, and so goes to the checker, when there is no solution
                // template or the factor has no value.
                return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate == null || !_solutionItemTemplate.DilutionFactor.HasValue
                                ? string.Empty
                                : NumberHelper.ToString(_solutionItemTemplate.DilutionFactor));
            }
        }

        public string SolutionConcentrationTolerance
        {
            get
            {
                // The percent unit is a translated token, so its text follows the current
                // language.
                return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.ConcentrationTolerance != null
                    ? StringHelper.Format("{0} {1}", _solutionItemTemplate.ConcentrationTolerance.Value, LocalizationHelper.Translate("{GlobalConcentrationUnitPercent}"))
                                : string.Empty);
            }
        }

        public string SolutionTargetWeight
        {
            get
            {
                // This does not go through the checker; ValueNotDefined is the fallback, and the
                // unit is the template's TargetWeightSolutionUnit.
                var targetWeight = _solutionItemTemplate != null ? _solutionItemTemplate.TargetWeightSolution.Format(ValueNotDefined, _solutionItemTemplate.TargetWeightSolutionUnit) : ValueNotDefined;
                return targetWeight;
            }
        }

        public bool IsSolutionDensityDefinable
        {
            get { return _solutionMethod != null && _solutionMethod.IsDensityOfSolutionDefinable; }
        }

        public string SolutionDensity
        {
            get
            {
                return
                    GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.DensityOfSolution != null
                                 ? StringHelper.Format("{0} {1}", _solutionItemTemplate.DensityOfSolution.Value, LocalizationHelper.Translate("{StripPrintoutTaskUnitGramPerMilliliter}"))
                                 : string.Empty);
            }
        }

        public string SolutionDisplayUnit
        {
            // This reads the method's CurrentCustomUnitDefinition directly, so an override of
            // CustomUnitDefinition does not affect it, unlike DisplayUnit.
            get { return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate == null
                ? string.Empty
                : _solutionItemTemplate.DisplayUnit.GetStringValue(_method.CurrentCustomUnitDefinition)); }
        }

        public string SubstanceNameSolute
        {
            get
            {
                var name = _solutionItemTemplate != null ? _solutionItemTemplate.SubstanceNameSolute : string.Empty;
                return GlobalStrings.GetNotAvailableCheckedString(name);
            }
        }

        public string SubstanceNameSolvent
        {
            get
            {
                var name = _solutionItemTemplate != null ? _solutionItemTemplate.SubstanceNameSolvent : string.Empty;
                return GlobalStrings.GetNotAvailableCheckedString(name);
            }
        }

        public bool IsSolutionPurityMandatory
        {
            get { return _solutionMethod != null && _solutionMethod.IsPurityMandatory; }
        }

        public string SolutionPurity
        {
            get
            {
                return
                    GlobalStrings.GetNotAvailableCheckedString(
                        _solutionItemTemplate != null && _solutionItemTemplate.Purity != null
                        ? StringHelper.Format("{0} {1}", _solutionItemTemplate.Purity.Value, LocalizationHelper.Translate("{StripPrintoutTaskUnitPercent}"))
                        : string.Empty);
            }
        }

        public bool IsSolutionMolarMassDefinable
        {
            get { return _solutionMethod != null && _solutionMethod.IsMolarMassDefinable; }
        }

        public string SolutionMolarMass
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(
                    _solutionItemTemplate != null && _solutionItemTemplate.MolarMass != null
                    ? StringHelper.Format("{0} {1}", _solutionItemTemplate.MolarMass.Value, LocalizationHelper.Translate("{StripPrintoutTaskUnitGramPerMol}"))
                    : string.Empty);
            }
        }

        public string SoluteTargetWeight
        {
            get
            {
                // Solute target and tolerances are formatted in their own units, with the virtual
                // CustomUnitDefinition for custom units.
                return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.TargetWeightSolute != null
                    ? FormatWeight(_solutionItemTemplate.TargetWeightSolute.Value, _solutionItemTemplate.TargetWeightSolute.Unit, CustomUnitDefinition)
                    : string.Empty);
            }
        }

        public string SoluteLowerTolerance
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.LowerTolerance != null
                    ? FormatWeight(_solutionItemTemplate.LowerTolerance.Value, _solutionItemTemplate.LowerTolerance.Unit, CustomUnitDefinition)
                    : string.Empty);
            }
        }

        public string SoluteUpperTolerance
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(_solutionItemTemplate != null && _solutionItemTemplate.UpperTolerance != null
                    ? FormatWeight(_solutionItemTemplate.UpperTolerance.Value, _solutionItemTemplate.UpperTolerance.Unit, CustomUnitDefinition)
                    : string.Empty);
            }
        }

        public string LowerTolerance
        {
            get 
            {
                // This reads the result template's tolerance, unlike SoluteLowerTolerance, which
                // reads the solution template's.
                return GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate != null && _weighingResultItemTemplate.LowerTolerance != null
                        ? ReportDataAdapter.FormatWeight(_weighingResultItemTemplate.LowerTolerance.Value, _weighingResultItemTemplate.LowerTolerance.Unit, CustomUnitDefinition)
                        : string.Empty);
            }
        }

        public string UpperTolerance
        {
            get
            {
                return GlobalStrings.GetNotAvailableCheckedString(
                    _weighingResultItemTemplate != null && _weighingResultItemTemplate.UpperTolerance != null
                        ? ReportDataAdapter.FormatWeight(_weighingResultItemTemplate.UpperTolerance.Value, _weighingResultItemTemplate.UpperTolerance.Unit, CustomUnitDefinition)
                        : string.Empty);
            }
        }
        #endregion

        #region Protected properties

        /// <summary>
        /// The base version reads the method's current definition on every access. DisplayUnit,
        /// TargetWeight, the tolerances and the solute weights all depend on it.
        /// </summary>
        protected virtual CustomUnitDefinition CustomUnitDefinition
        {
            get
            {
                return _itemTemplate.Method.CurrentCustomUnitDefinition;
            }
        }
        #endregion

        #region Private members

        /// <summary>
        /// Both overloads are identical apart from the unit type. Invariant decimal formatting
        /// keeps the value's scale, so 0.50 becomes "0.50 " followed by the translated unit.
        /// </summary>
        private static string GetFormattedConcentration(decimal targetConcentration, ConcentrationUnit concentrationUnit)
        {
            string token = concentrationUnit.Translate();
            string formattedConcentration = targetConcentration.ToString(CultureInfo.InvariantCulture) + " " + token;
            return formattedConcentration;
        }

        private static string GetFormattedConcentration(decimal targetConcentration, DosingConcentrationUnit concentrationUnit)
        {
            string token = concentrationUnit.Translate();
            string formattedConcentration = targetConcentration.ToString(CultureInfo.InvariantCulture) + " " + token;
            return formattedConcentration;
        }
        #endregion
        #region Private readonly fields

        private readonly IWeighingItemTemplate _itemTemplate;
        private readonly IWeighingResultItemTemplate _weighingResultItemTemplate;
        private readonly ISimpleFormulationItemTemplate _simpleFormulationItemTemplate;
        private readonly IPieceCountingItemTemplate _pieceCountingItemTemplate;
        /// <summary>
        /// Despite its name, this field holds the template cast to the SQC item template interface.
        /// </summary>
        private readonly ISqcWeighingItemTemplate _sqcWeighingMethod;
        private readonly IAutomatedDosingItemTemplate _automatedDosingItemTemplate;
        private readonly ISolutionItemTemplate _solutionItemTemplate;
        private readonly ISimpleFormulationMethod _simpleFormulationMethod;
        private readonly IPieceCountingMethod _pieceCountingMethod;
        private readonly IAutomatedDosingMethod _automatedDosingMethod;
        private readonly ISolutionMethod _solutionMethod;
        private readonly IWeighingMethod _method;
        #endregion

        #region Virtual members

        /// <summary>
        ///   Report parts only showing up in the item template area! Not report parts for the actual task.
        /// </summary>
        public virtual IReportPart MethodSpecificTemplateParts
        {
            // The default is a Report built with false and no parts; derived adapters override
            // this to add their own template-only parts.
            get { return new Report(false, new IReportPart[0]); }
        }
        #endregion
    }
}
