/*
 * Supplies the density-determination part of a method-settings printout. It reports its method
 * kind and wraps the method's one item template in a density-specific template adapter. It also
 * builds a header line plus four body lines from the method's determination type, density unit,
 * decimal places and air-density-compensation flag. Every property reads the stored method when it
 * is accessed, so the printout reflects the method's state at print time, not at construction.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Report
{
    using Report = PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report;

    public class DensityDeterminationMethodSettingsReportDataAdapter : IMethodSettingsReportDataAdapter
    {
        #region Constructors and destructors

        public DensityDeterminationMethodSettingsReportDataAdapter(IDensityDeterminationMethod method)
        {
            // The method is stored without a null check, so a null method only fails when a
            // property is first read.
            _densityDeterminationMethod = method;
        }
        #endregion

        #region Implementation of IMethodSettingsReportDataAdapter

        public SelectableMethodType SelectableMethodType
        {
            get { return SelectableMethodType.DensityDetermination; }
        }

        public IEnumerable<WeighingItemTemplateReportDataAdapter> WeighingItemTemplateReportDataAdapters
        {
            get
            {
                // Single throws if the method holds zero templates or more than one, and the cast
                // throws if the template is not a density item template; a density method must
                // therefore carry exactly one such template.
                var itemTemplate = (IDensityDeterminationItemTemplate)_densityDeterminationMethod.ItemTemplates.Single();
                var item = new DensityDeterminationWeighingItemTemplateReportDataAdapter(itemTemplate);

                return new[] { item };
            }
        }

        public IReportPart MethodSpecificParts
        {
            get
            {
                // Each line pairs a braced text token with its value. Enum values go through
                // Translate, the decimal-place count through NumberHelper and the compensation
                // flag through TranslateYesNo.
                var report = new Report
                {
                    ReportParts = new IReportPart[]
                    {
                        new ReportLine(Outline.Header2,"{StripPrintoutMethodSettingsDensityDeterminationHeader}"),
                        new ReportLine(Outline.Body2,"{StripPrintoutMethodSettingsDensityDeterminationType}", _densityDeterminationMethod.DeterminationType.Translate()),
                        new ReportLine(Outline.Body2,"{StripPrintoutMethodSettingsDensityUnit}", _densityDeterminationMethod.DensityUnit.Translate()),
                        new ReportLine(Outline.Body2,"{StripPrintoutMethodSettingsDensityValueDecimalPlaces}", NumberHelper.ToString(_densityDeterminationMethod.DensityValueDecimalPlaces)),
                        new ReportLine(Outline.Body2,"{StripPrintoutMethodSettingsAirDensityCompensation}", _densityDeterminationMethod.AirDensityCompensation.TranslateYesNo())
                    }
                };
                return report;
            }
        }
        #endregion

        #region Private readonly fields

        private readonly IDensityDeterminationMethod _densityDeterminationMethod;
        #endregion
    }
}
