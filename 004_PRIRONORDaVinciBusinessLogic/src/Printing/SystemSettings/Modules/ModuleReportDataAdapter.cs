/*
 * Copies one OptionalModuleInfo into the strings and the flag that ModuleReport prints.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Modules
{
    public class ModuleReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Values are read once here, so later changes to moduleInfo do not reach the report; a
        /// null moduleInfo fails on the first member access.
        /// </summary>
        public ModuleReportDataAdapter(OptionalModuleInfo moduleInfo)
        {
            HeaderLabel = FormatString(moduleInfo.ModuleName);
            IsDeviceInfoAvailable = moduleInfo.HasOwnDevice;
            Version = FormatString(moduleInfo.DeviceSoftwareVersion);
            HardwareId = FormatString(moduleInfo.DeviceHardwareId);
        }

        public string HeaderLabel { get; private set; }
        public bool IsDeviceInfoAvailable { get; private set; }
        public string Version { get; private set; }
        public string HardwareId { get; private set; }
    }
}
