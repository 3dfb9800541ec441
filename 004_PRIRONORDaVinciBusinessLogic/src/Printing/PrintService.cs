/*
 * Routes report, text and label print requests to the first enabled printer peripheral of the
 * matching category, looked up from the peripheral manager on every call. Report and label
 * printing run their printing steps through Print. Print switches to an English culture scope for
 * certain printer models when the active culture is Chinese or Japanese. Reports are rendered by a
 * ReportPrinter built on each call. Its renderer is chosen from the printer's dot capabilities and
 * from whether an Asian language, keyboard layout or date format is active. The most recently
 * created ReportPrinter is kept in a field so CancelPrintReport can stop it.
 */
using System;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.Printing.StripPrinter;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    public class PrintService : IAdjustmentPrintService, IRoutineTestPrintService, IPrintService
    {
        /// <summary>
        /// Worker handed to every ReportPrinter this service creates, so all of them share it.
        /// </summary>
        private readonly IWorker _rendererWorker;
        /// <summary>
        /// Holds the ReportPrinter of the latest PrintReport call, and each call replaces it, so
        /// CancelPrintReport only reaches the most recent report. It stays null until the first
        /// report is printed.
        /// </summary>
        private ReportPrinter _reportPrinter;

        public PrintService(IWorker rendererWorker)
        {
            _rendererWorker = rendererWorker;
        }

        public IPrintJob<IPrinter> PrintReport(IReportPart report)
        {
            var printer = GetConfiguredPrinter(PrinterCategory.Report);
            // The printer is resolved before Print so Print can choose the culture from its model
            // and category. The lambda then builds a fresh ReportPrinter inside that choice.
            return Print(printer, () =>
                {
                    ParameterHelper.ThrowIfNull(printer, "printer");
                    if (printer.Category != PrinterCategory.Report)
                    {
                        throw new ArgumentOutOfRangeException("Printer category not supported for report printing: " + printer.Category);
                    }
                    // Stored before printing starts so a later CancelPrintReport call can reach
                    // this report's printer.
                    _reportPrinter = CreateReportPrinter(printer);
                    return _reportPrinter.PrintReport(report);
                });
        }

        public IPrintJob<IPrinter> PrintText(PrinterCategory category, string text)
        {
            var printer = GetConfiguredPrinter(category);
            // Unlike PrintReport and PrintLabel, this goes straight to the printer, with no
            // culture switch through Print and no category check.
            return printer.PrintText(text);
        }

        public void CancelPrintReport()
        {
            // Does nothing when no report has been printed yet.
            if (_reportPrinter != null)
            {
                _reportPrinter.CancelPrintReport();
            }
        }

        public bool IsPrinterConfigured(PrinterCategory printerCategory)
        {
            // A printer only counts as configured if it is also enabled, because
            // GetConfiguredPrinter filters on IsEnabled.
            return GetConfiguredPrinter(printerCategory) != null;
        }

        public bool IsPrinterConfiguredAndAttached(PrinterCategory printerCategory)
        {
            var printer = GetConfiguredPrinter(printerCategory);
            return printer != null && printer.IsAttached;
        }

        /// <summary>
        /// Returns the first peripheral that is a printer of the requested category and is enabled,
        /// or null if none matches. When several match, the peripheral manager's enumeration order
        /// decides which one is used.
        /// </summary>
        private static IPrinter GetConfiguredPrinter(PrinterCategory printerCategory)
        {
            var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
            return peripheralManager.Peripherals.OfType<IPrinter>().FirstOrDefault(printer => printer.Category == printerCategory && printer.IsEnabled);
        }

        public IPrintJobWithProgressFeedback CreatePrintJobWithProgressFeedback()
        {
            return new PrintJobWithProgressFeedback(this);
        }

        private ReportPrinter CreateReportPrinter(IPrinter printer)
        {
            switch (printer.Category)
            {
                case PrinterCategory.Report:
                    var capabilities = printer.Capabilities;
                    // Missing capabilities become 0, so the checks below reject them together with
                    // non-positive values.
                    var dotsPerLine = capabilities.DotsPerLine ?? 0;
                    var dotsPerLatinChar = capabilities.DotsPerLatinCharacter ?? 0;
                    if (dotsPerLine <= 0)
                    {
                        throw new InvalidOperationException("Strip printer capability DotsPerLine must be defined");
                    }
                    if (dotsPerLatinChar <= 0)
                    {
                        throw new InvalidOperationException("Strip printer capability DotsPerLatinCharacter must be defined");
                    }

                    // The Asian-aware renderer is used only when an Asian setting is active and
                    // the printer reports a positive DotsPerAsianCharacter. Otherwise the
                    // character-count renderer below is used.
                    if (IsAsianLanguageOrKeyboardOrDatumFormatActive() && PrinterSupportsAsianCharacters(printer))
                    {
                        // The line, Latin and Asian widths are passed through in dots.
                        // DotBasedStripPrinterAligner requires the line width to be an exact
                        // multiple of both character widths.
                        var dotsPerAsianChar = capabilities.DotsPerAsianCharacter ?? 0;
                        return new ReportPrinter(printer, new StripPrinterRenderer(
                            new DotBasedStripPrinterLineRenderer(dotsPerLine, dotsPerLatinChar, dotsPerAsianChar))
                            , _rendererWorker);
                    }
                    // The plain renderer takes a character count built by integer division, so any
                    // remainder is dropped: 384 dots at 12 dots per character gives 32 characters,
                    // and 390 dots would also give 32.
                    return new ReportPrinter(printer, new StripPrinterRenderer(dotsPerLine / dotsPerLatinChar), _rendererWorker);

                default:
                    // PrintReport checks for the Report category before calling here.
                    throw new NotImplementedException(StringHelper.Format("CreateReportPrinter does not yet support printer category {0}", printer.Category));
            }
        }

        #region IAdjustmentPrintService Members

        public IPrintJob<IPrinter> PrintAdjustmentExecutionReport(BaseAdjustment adjustment)
        {
            // If the adjustment configuration does not provide protocol sections, null is passed
            // on as the section configuration.
            var protocolSectionProvider = adjustment.AdjustmentConfiguration as ReportConfiguration.IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>;
            var protocolSectionConfigurations = protocolSectionProvider != null ? protocolSectionProvider.ProtocolSectionConfigurations : null;
            var testWeightService = ServiceLocator.Default.GetInstance<ITestWeightService>();
            var adjustmentReportDataAdapter = new AdjustmentReportDataAdapter(adjustment.ResultData, testWeightService);
            var adjustmentReport = new AdjustmentReport(protocolSectionConfigurations, adjustmentReportDataAdapter, true);
            // Goes through PrintReport, so it uses the report printer and can be stopped with
            // CancelPrintReport.
            return PrintReport(adjustmentReport);
        }

        #endregion

        #region IRoutineTestPrintService Members

        public IPrintJob<IPrinter> PrintRoutineTestExecutionReport(BaseRoutineTest routineTest)
        {
            // Here the routine test itself, not its configuration, is asked for protocol sections.
            // Null is passed when it does not provide them.
            var protocolSectionProvider = routineTest as ReportConfiguration.IProtocolSectionConfigurationProvider<RoutineTestProtocolSection>;
            var protocolSectionConfigurations = protocolSectionProvider != null ? protocolSectionProvider.ProtocolSectionConfigurations : null;
            var resultReportDataAdapter = new RoutineTestResultReportDataAdapter(routineTest.ResultData);
            var report = new RoutineTestResultReport(protocolSectionConfigurations, resultReportDataAdapter, true);
            var printReport = PrintReport(report);
            return printReport;
        }

        #endregion

        public IPrintJob<IPrinter> PrintLabel<T>(BaseLabel<T> baseLabel, int copies, bool cut) where T : struct, IConvertible
        {
            var printer = GetConfiguredPrinter(PrinterCategory.LabelPrinter);
            return Print(printer, () =>
                {
                    if (printer.Category != PrinterCategory.LabelPrinter)
                    {
                        throw new ArgumentOutOfRangeException("Printer category not supported for report printing: " + printer.Category);
                    }
                    string printString = string.Empty;
                    // Each copy is rendered separately with its 1-based index and the total, and
                    // all copies are sent as one text job. With copies of 0 or less, an empty
                    // string is printed.
                    for (int currentCounter = 1; currentCounter <= copies; currentCounter++)
                    {
                        var textLabel = baseLabel.RenderLabel(printer.Model, currentCounter, copies);
                        printString += textLabel;
                    }
                    // Cutting is only done on the one model compared here. On any other label
                    // printer the cut flag has no effect and the text is printed uncut.
                    if (cut && printer.Model == PrinterModel.DataMax_E_Class_Mark_II_Cutter)
                    {
                        return printer.PrintTextAndCut(printString);
                    }
                    return printer.PrintText(printString);
                });
        }

        public IPrintJob<IPrinter> CutLabel()
        {
            var printer = GetConfiguredPrinter(PrinterCategory.LabelPrinter);
            // Unlike PrintLabel, an unsupported model here raises an error instead of printing
            // without a cut.
            if (printer.Model == PrinterModel.DataMax_E_Class_Mark_II_Cutter)
            {
                return printer.CutLabel();
            }
            else
            {
                throw new InvalidOperationException("Printer does not support label cutting: " + printer.Model);
            }
        }

        public bool IsCutLabelSupported
        {
            get
            {
                var printer = GetConfiguredPrinter(PrinterCategory.LabelPrinter);
                // False when no label printer is configured, otherwise true only for the model
                // that supports cutting.
                return printer != null ? printer.Model == PrinterModel.DataMax_E_Class_Mark_II_Cutter : false;
            }
        }

        /// <summary>
        /// Runs printLogic either in the current culture or inside an English culture scope. The
        /// choice depends on the printer model, its category and the active culture.
        /// </summary>
        private static IPrintJob<IPrinter> Print(IPrinter printer, Func<IPrintJob<IPrinter>> printLogic)
        {
            var model = printer.Model;
            var category = printer.Category;
            var language = ServiceLocator.Default.GetInstance<ILocalization>().Culture;
            // Models not listed in the switch always keep the current culture.
            var useOriginalCulture = true;
            switch (model)
            {
                case PrinterModel.Starmicronics_TSP700:
                    useOriginalCulture = IsCultureSupported(language);
                    break;

                case PrinterModel.Lexmark_E232:
                case PrinterModel.Lexmark_E238:
                    // For this model group, the culture is only switched when the printer serves
                    // as a label printer. In any other category it keeps the current culture.
                    if (category == PrinterCategory.LabelPrinter)
                    {
                        useOriginalCulture = IsCultureSupported(language);
                    }
                    break;

                case PrinterModel.DataMax_E_Class_Mark_II_Cutter:
                    useOriginalCulture = IsCultureSupported(language);
                    break;
            }

            if (!useOriginalCulture)
            {
                // The scope is disposed as soon as printLogic returns its job, so only the work
                // done inside printLogic before it returns runs under the English culture.
                using (new PRIRONOR.DaVinci.Base.Localization.EnglishCultureScope())
                {
                    return printLogic();
                }
            }
            return printLogic();
        }

        private static bool IsCultureSupported(CultureInfo culture)
        {
            // Compares by culture name against the cultures mapped from these two languages. Any
            // culture whose Name differs from both counts as supported.
            var unsupportedLanguages = new[] { Language.Chinese, Language.Japanese };
            foreach (var unsupportedLanguage in unsupportedLanguages)
            {
                if (LanguageHelper.MapLanguageToCulture(unsupportedLanguage).Name == culture.Name)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True if any of five conditions holds: the UI language is Chinese or Japanese, the
        /// balance keyboard layout is one of the two listed codes, or the balance date format is
        /// Asian.
        /// </summary>
        private static bool IsAsianLanguageOrKeyboardOrDatumFormatActive()
        {
            var currentLanguage = LanguageHelper.MapCultureToLanguage(ServiceLocator.Default.GetInstance<ILocalization>().Culture);
            var currentKeyboardLayout = Settings.SystemSettings.Balance.KeyboardLayout;

            return currentLanguage == Language.Chinese
                || currentLanguage == Language.Japanese
                || currentKeyboardLayout == "ZH_CHS"
                || currentKeyboardLayout == "JP"
                || Settings.SystemSettings.Balance.IsDateFormatAsian();
        }

        private static bool PrinterSupportsAsianCharacters(IPrinter printer)
        {
            var capabilities = printer.Capabilities;
            var dotsPerAsianChar = capabilities.DotsPerAsianCharacter;
            // True only for a positive DotsPerAsianCharacter. A missing value yields the default 0
            // and so false.
            return dotsPerAsianChar.GetValueOrDefault() > 0 && dotsPerAsianChar != null;
        }
    }
}
