/*
 * Builds the printable method-settings section for a simple formulation method.
 * SimpleFormulationMethodSettingsReport lays out a fixed sequence of labelled report lines.
 * SimpleFormulationMethodSettingsReportDataAdapter supplies each value as display text. It reads
 * the wrapped method on every property access, translates enum values and yes/no flags, and
 * appends localized units. Some lines sit inside nested Report parts built with a boolean flag,
 * and the adapter exposes those flags too. The adapter's properties are read while GetReportBody
 * builds the part tree, so the texts reflect the method at that moment.
 */
using System.Globalization;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Report
{
    public static class SimpleFormulationMethodSettingsReport
    {
        #region Public Methods

        /// <summary>
        /// Returns one Report whose parts keep a fixed order: the header, the target weight mode,
        /// the concentration and substance-amount flags, the unit, flask volume and reference
        /// weight, the production and expiry date modes, and then the expiry days. The caller
        /// passes in hasPredefinedItems rather than it being read from the adapter, and it flags
        /// only the target weight calculation mode line.
        /// </summary>
        public static IReportPart GetReportBody(SimpleFormulationMethodSettingsReportDataAdapter adapter, bool hasPredefinedItems)
        {
            // Every value below is read from the adapter while the part array is built, so all
            // strings are produced during this call.
            ParameterHelper.ThrowIfNull(adapter, "adapter");

            // Each flagged line is wrapped in its own nested Report built with the matching
            // adapter flag, which keeps flag and value paired; for example, the expiry days line
            // uses IsExpiryDateModeDays. Unflagged lines are added directly.
            var result = new BusinessLogic.Printing.ReportEngine.Report
            {
                ReportParts =
                    new IReportPart[]
                    {
                        new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsSimpleFormulationHeader}"),
                        new BusinessLogic.Printing.ReportEngine.Report(hasPredefinedItems)
                        {
                            ReportParts =
                                new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        "{StripPrintoutMethodSettingsTargetWeightCalculationMode}",
                                        adapter.TargetWeightCalculationMode)
                                }
                        },
                        new ReportLine(
                            Outline.Body2,
                            "{StripPrintoutMethodSettingsCalculateConcentration}",
                            adapter.CalculateConcentrationPerComponent),
                        new ReportLine(
                            Outline.Body2,
                            "{StripPrintoutMethodSettingsCalculateSubstanceAmount}",
                            adapter.CalculateSubstanceAmount),
                        new BusinessLogic.Printing.ReportEngine.Report(adapter.IsConcentrationUnitMandatory)
                        {
                            ReportParts =
                                new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        "{StripPrintoutMethodSettingsConcentrationUnit}",
                                        adapter.ConcentrationUnit)
                                }
                        },
                        new BusinessLogic.Printing.ReportEngine.Report(adapter.IsFlaskVolumeMandatory)
                        {
                            ReportParts =
                                new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        "{StripPrintoutMethodSettingsFlaskVolume}",
                                        adapter.FlaskVolume)
                                }
                        },
                        new BusinessLogic.Printing.ReportEngine.Report(adapter.IsReferenceWeightMandatory)
                        {
                            ReportParts =
                                new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        "{StripPrintoutMethodSettingsReferenceWeight}",
                                        adapter.ReferenceWeight)
                                }
                        },
                        new ReportLine(
                            Outline.Body2,
                            "{StripPrintoutMethodSettingsProductionDateMode}",
                            adapter.ProductionDateMode),
                        new ReportLine(
                            Outline.Body2,
                            "{StripPrintoutMethodSettingsExpiryDateMode}",
                            adapter.ExpiryDateMode),
                        new BusinessLogic.Printing.ReportEngine.Report(adapter.IsExpiryDateModeDays)
                        {
                            ReportParts =
                                new IReportPart[]
                                {
                                    new ReportLine(
                                        Outline.Body2,
                                        "{StripPrintoutMethodSettingsExpiryDays}",
                                        adapter.ExpiryDays)
                                }
                        }
                    }
            };

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Wraps one simple formulation method and turns its settings into report strings; nothing is
    /// cached, so each getter reflects the method's current state.
    /// </summary>
    public class SimpleFormulationMethodSettingsReportDataAdapter
    {
        #region Fields

        /// <summary>
        /// Source of every property, read afresh on each access.
        /// </summary>
        private readonly ISimpleFormulationMethod _method;

        /// <summary>
        /// Used only for the unit suffixes of FlaskVolume and ExpiryDays; the other texts go
        /// through MethodsValueTranslator or TranslateYesNo.
        /// </summary>
        private readonly ILocalization _localization;

        #endregion

        #region Constructors and Destructors

        public SimpleFormulationMethodSettingsReportDataAdapter(ISimpleFormulationMethod method, ILocalization localization)
        {
            // ThrowIfNull returns its argument, so the check and the assignment happen in one
            // step.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _method = method;
        }

        #endregion

        #region Public Properties

        public string TargetWeightCalculationMode
        {
            get
            {
                // The enum value is converted by MethodsValueTranslator into the text shown on the
                // report; ConcentrationUnit and the date mode properties do the same.
                return MethodsValueTranslator.Translate(_method.TargetWeightCalculationMode);
            }
        }

        public string CalculateConcentrationPerComponent
        {
            get
            {
                // The boolean setting is rendered with TranslateYesNo; CalculateSubstanceAmount
                // below follows the same pattern.
                return _method.CalculateConcentrationPerComponent.TranslateYesNo();
            }
        }

        public string CalculateSubstanceAmount
        {
            get
            {
                return _method.CalculateSubstanceAmount.TranslateYesNo();
            }
        }

        public string ConcentrationUnit
        {
            get
            {
                return MethodsValueTranslator.Translate(_method.ConcentrationUnit);
            }
        }

        /// <summary>
        /// GetReportBody uses this as the flag of the Report that holds the ConcentrationUnit line.
        /// </summary>
        public bool IsConcentrationUnitMandatory
        {
            get
            {
                return _method.IsConcentrationUnitMandatory;
            }
        }

        public string FlaskVolume
        {
            get
            {
                // Number and unit are joined using the invariant culture rather than the device
                // language; for example, a volume of 250.5 yields "250.5 " followed by the
                // translated unit text.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", _method.FlaskVolume.ToString(CultureInfo.InvariantCulture), _localization.Translate("{MethodSettingsSimpleFormulationFlaskVolumeUnit}"));
            }
        }

        public bool IsFlaskVolumeMandatory
        {
            get
            {
                return _method.IsFlaskVolumeMandatory;
            }
        }

        public string ReferenceWeight
        {
            get
            {
                // ReportDataAdapter.ValueNotDefined is handed to Format as the fallback text for
                // the weight.
                return _method.ReferenceWeight.Format(ReportDataAdapter.ValueNotDefined);
            }
        }

        public bool IsReferenceWeightMandatory
        {
            get
            {
                return _method.IsReferenceWeightMandatory;
            }
        }

        public string ProductionDateMode
        {
            get
            {
                // The explicit cast requires the method to also implement
                // IProductExpiryConfigurationProvider, otherwise the getter throws
                // InvalidCastException. ExpiryDateMode, IsExpiryDateModeDays and ExpiryDays rely
                // on the same cast.
                return MethodsValueTranslator.Translate(((IProductExpiryConfigurationProvider)_method).ProductionDateMode);
            }
        }

        public string ExpiryDateMode
        {
            get
            {
                return MethodsValueTranslator.Translate(((IProductExpiryConfigurationProvider)_method).ExpiryDateMode);
            }
        }

        public bool IsExpiryDateModeDays
        {
            get
            {
                // True only for ExpiryMode.Days, so GetReportBody flags the expiry days line in no
                // other expiry mode.
                return ((IProductExpiryConfigurationProvider)_method).ExpiryDateMode == ExpiryMode.Days;
            }
        }

        public string ExpiryDays
        {
            get
            {
                // For example, 30 expiry days gives "30 " followed by the translated days text.
                var result = StringHelper.Format("{0} {1}", ((IProductExpiryConfigurationProvider)_method).ExpiryDays, _localization.Translate("{GlobalTimeDays}"));

                return result;
            }
        }

        #endregion
    }
}
