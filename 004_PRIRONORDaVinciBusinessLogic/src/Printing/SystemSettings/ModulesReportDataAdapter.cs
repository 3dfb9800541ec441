/*
 * Wraps each OptionalModuleInfo in a ModuleReportDataAdapter, keeping input order, and exposes the
 * resulting list for ModulesReport.GetReportBody. The list is filled once, in the constructor.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Modules;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class ModulesReportDataAdapter : ReportDataAdapter
    {
        public ModulesReportDataAdapter(IEnumerable<OptionalModuleInfo> optionalModuleInfos)
        {
            // The list must exist before InitializeDeviceData runs, because that method adds to
            // it.
            _moduleReportDataAdapters = new List<ModuleReportDataAdapter>();
            InitializeDeviceData(optionalModuleInfos);
        }

        public IEnumerable<ModuleReportDataAdapter> ModuleReportDataAdapters
        {
            get { return _moduleReportDataAdapters; }
        }

        private void InitializeDeviceData(IEnumerable<OptionalModuleInfo> optionalModuleInfos)
        {
            // The input is enumerated once; a null sequence throws at the foreach.
            foreach (var optionalModuleInfo in optionalModuleInfos)
            {
                _moduleReportDataAdapters.Add(new ModuleReportDataAdapter(optionalModuleInfo));
            }
        }

        private readonly List<ModuleReportDataAdapter> _moduleReportDataAdapters;
    }
}
