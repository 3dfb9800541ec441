namespace PRIRONOR.DaVinci.WebServiceContracts.Common
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The known output results.
    /// </summary>
    [XmlType(
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The known output results." })]
    public enum OutputResult
    {
        /// <summary>
        ///     Unknown result / default value (e.g. output was not attempted).
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Unknown result / default value." })]
        Unknown = 0,

        /// <summary>
        ///     The printer is offline.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The printer is off-line." })]
        PrinterOffline = 100,

        /// <summary>
        ///     There is no strip printer configured and/or active.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No strip printer is configured and active." })]
        NoStripPrinterConfigured = 101,

        /// <summary>
        ///     There is no label printer configured and/or active.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No label printer is configured and active." })]
        NoLabelPrinterConfigured = 102,

        /// <summary>
        ///     There is no office printer configured and/or active.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No office printer is configured and active." })]
        NoOfficePrinterConfigured = 103,

        /// <summary>
        ///     There is no template configured.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No template is configured." })]
        NoLabelPrinterTemplateConfigured = 104,

        /// <summary>
        ///     There was an unknown printer error.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Unknown printer error." })]
        PrinterUnknownError = 105,

        /// <summary>
        ///     No USB device found.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No USB devices found." })]
        NoUsbDevicesFound = 200,

        /// <summary>
        ///     Multiple USB devices found.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Multiple USB devices found." })]
        MultipleUsbDevicesFound = 201,

        /// <summary>
        ///     Not enough space on external storage.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Not enough space available on the storage device." })]
        NotEnoughMemory = 202,

        /// <summary>
        ///     IO exception during read/write.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "IO exception during read/write." })]
        ExportUnknownError = 203,

        /// <summary>
        ///     Error creating file server connection.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Error creating file server connection." })]
        FileServerConnectionError = 204,

        /// <summary>
        ///     Output completed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Output completed." })]
        Completed = 1000,
    }
}
