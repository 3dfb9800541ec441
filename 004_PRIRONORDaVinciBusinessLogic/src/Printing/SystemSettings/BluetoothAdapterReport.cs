/*
 * Builds the Bluetooth part of the system settings printout: a heading, then the adapter name and
 * active state. Both values are read through the BluetoothAdapterReportDataAdapter held by the
 * SystemSettingsReportDataAdapter.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Report for the Bluetooth adapter settings.
    /// </summary>
    public class BluetoothAdapterReport : Report
    {
        /// <summary>
        /// Gets a report body.
        /// </summary>
        /// <param name="adapter">A data adapter.</param>
        /// <returns>The report body.</returns>
        public static IReportPart GetReportBody(SystemSettingsReportDataAdapter adapter)
        {
            // The data adapter turns a null name into an empty string, which is then checked by
            // GetNotAvailableCheckedString. The active line is a translated yes/no of the global
            // Bluetooth-enabled communication setting, not of the adapter's IsPlugged state.
            return new Report
            {
                ReportParts = new[]
                {
                    new ReportLine(Outline.Header2, "{StripPrintoutBluetoothAdapterHeader}"),
                    new ReportLine(Outline.Body2, "{StripPrintoutBluetoothAdapterName}", GlobalStrings.GetNotAvailableCheckedString(adapter.BluetoothAdapterReportDataAdapter.Name)),
                    new ReportLine(Outline.Body2, "{StripPrintoutBluetoothAdapterActive}", adapter.BluetoothAdapterReportDataAdapter.IsActive),
                }
            };
        }
    }
}
