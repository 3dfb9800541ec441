/*
 * Entry point for printing dosing head data, either as a strip report or as a label. Each public
 * overload wraps the powder or liquid substance data and the production data in a
 * DosingHeadDataPrintAdapter, then hands it to a private helper. Reports go through
 * DosingHeadDataReportDataAdapter and DosingHeadDataReport to the print service. Labels go through
 * DosingHeadDataLabelData and BaseLabel, with a copy count read from the head configuration. All
 * printing uses the one injected print service, and each call returns the print job it creates.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    public class DosingHeadDataPrintService : IDosingHeadDataPrintService
    {
        private readonly IPrintService _printService;
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;
        private readonly ILocalization _localization;

        public DosingHeadDataPrintService(IPrintService printService, IDosingHeadConfigurationService dosingHeadConfigurationService, ILocalization localization)
        {
            // Dependencies are checked once here, so the print methods use them without further
            // null checks.
            _printService = ParameterHelper.ThrowIfNull(printService, "printService");
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
        }

        public IPrintJob<IPrinter> PrintReport(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            var adapterForDosingHeadData = new DosingHeadDataPrintAdapter(_localization,
                powderDosingHeadSubstanceData, dosingHeadProductionData);

            return PrintReport(new DosingHeadDataReportDataAdapter(adapterForDosingHeadData));
        }

        public IPrintJob<IPrinter> PrintReport(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            var adapterForDosingHeadData = new DosingHeadDataPrintAdapter(_localization,
                liquidDosingHeadSubstanceData, dosingHeadProductionData);

            return PrintReport(new DosingHeadDataReportDataAdapter(adapterForDosingHeadData));
        }

        public IPrintJob<IPrinter> PrintLabel(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            var adapterForDosingHeadData = new DosingHeadDataPrintAdapter(_localization,
                powderDosingHeadSubstanceData, dosingHeadProductionData);

            // The label data receives the configuration service and the localization as well as
            // the adapter; the report path needs only the adapter.
            return PrintLabel(new DosingHeadDataLabelData(_dosingHeadConfigurationService, _localization, adapterForDosingHeadData));
        }

        public IPrintJob<IPrinter> PrintLabel(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData,
            DosingHeadProductionData dosingHeadProductionData)
        {
            var adapterForDosingHeadData = new DosingHeadDataPrintAdapter(_localization,
                liquidDosingHeadSubstanceData, dosingHeadProductionData);

            return PrintLabel(new DosingHeadDataLabelData(_dosingHeadConfigurationService, _localization, adapterForDosingHeadData));
        }

        private IPrintJob<IPrinter> PrintLabel(ILabelDataAdapter<DosingHeadLabelFieldId> labelDataAdapter)
        {
            // The copy count is read from the configuration on every label print, so a changed
            // setting applies to the next label without rebuilding the service.
            var labelPrintCount = _dosingHeadConfigurationService.ReadHeadPrintLabelConfiguration().LabelPrintCount;
            return _printService.PrintLabel(
                new BaseLabel<DosingHeadLabelFieldId>(labelDataAdapter),
                labelPrintCount,
                true);
        }

        private IPrintJob<IPrinter> PrintReport(DosingHeadDataReportDataAdapter adapter)
        {
            // The report builds and aligns its whole layout in its constructor, before it is
            // handed to the print service.
            var report = new DosingHeadDataReport(adapter, _localization);
            return _printService.PrintReport(report);
        }

        public IPrintJobWithProgressFeedback CreatePrintJobWithProgressFeedback()
        {
            // Each call creates a new feedback job that uses the same print service.
            return new PrintJobWithProgressFeedback(_printService);
        }
    }
}
