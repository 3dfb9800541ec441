/*
 * Output outcome codes grouped by range: 100 to 107 for printer problems, 200 to 205 for export
 * problems, 900 for a handled error, and 1000 and above for completion and two later codes.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Output.Common
{
    public enum OutputResult
    {
        Unknown = 0,

        /// <summary>
        /// The members after this one follow implicitly, so NoDataToPrintout is 107. Likewise,
        /// NoExportPathConfigured is 205.
        /// </summary>
        PrinterOffline = 100,
        NoStripPrinterConfigured,
        NoLabelPrinterConfigured,
        NoOfficePrinterConfigured,
        NoLabelPrinterTemplateConfigured,
        PrinterUnknownError,
        NoDosingHeadLabelPrinterTemplateConfigured,
        NoDataToPrintout,

        NoUsbDevicesFound = 200,
        MultipleUsbDevicesFound,
        NotEnoughMemory,
        ExportUnknownError,
        FileServerConnectionError,
        NoExportPathConfigured,
        HandledError = 900,

        Completed = 1000,
        ZebraPrintDeviceUnsecuredError = 1010,
        Preview = 1013,
    }
}
