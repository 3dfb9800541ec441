using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    /// <summary>
    /// Data adapter class for the Bluetooth adapter settings entries to be printed.
    /// </summary>
    public class BluetoothAdapterReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// The adapter is stored as given; Name and IsPlugged dereference it, so a null adapter
        /// fails only when those are read.
        /// </summary>
        public BluetoothAdapterReportDataAdapter(IDaVinciBluetoothAdapter adapter)
        {
            Adapter = adapter;
        }

        private IDaVinciBluetoothAdapter Adapter { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                // A null name becomes an empty string so callers never receive null.
                return Adapter.Name == null ? string.Empty : Adapter.Name;
            }
        }

        /// <summary>
        /// Gets whether the adapter is plugged in or not
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string IsActive
        {
            get
            {
                // Reads the global communication setting rather than the adapter, so the value is
                // the same whatever adapter was passed in.
                return ValueTranslator.TranslateYesNo(DaVinci.BusinessLogic.Settings.SystemSettings.Communication.IsBluetoothEnabled);
            }
        }

        /// <summary>
        /// Not used by the report body shown; only Name and IsActive are printed.
        /// </summary>
        public bool IsPlugged
        {
            get { return Adapter.IsPlugged; }
        }
    }
}
