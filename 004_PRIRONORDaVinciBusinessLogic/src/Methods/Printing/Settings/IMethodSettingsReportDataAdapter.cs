using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    /// <summary>
    /// The method-specific part of the method settings report: the method type, its item templates and its own report parts.
    /// </summary>
    public interface IMethodSettingsReportDataAdapter
    {
        SelectableMethodType SelectableMethodType { get; }

        IEnumerable<WeighingItemTemplateReportDataAdapter> WeighingItemTemplateReportDataAdapters { get; }

        IReportPart MethodSpecificParts { get; }
    }
}
