/*
 * Contract for exporting weighing protocol schemas and the balance configuration to a root path or
 * directory through a chosen FileServiceType with a credential. Each export returns a string at
 * once and reports its result later through its callback. There are ulong disk-space figures for
 * each export. PreSelectedRootPathForNextCall is settable state kept between calls.
 */
using System;
using System.Net;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    public interface IOperationalDataExporter
    {
        ulong RequiredDiskSpaceForExportWeighingProtocol(IWeighingTask task);
        string ExportWeighingProtocolSchemas(string rootPath, Action<string, OutputResult> completionCallback, FileServiceType fileServiceType, NetworkCredential credential);
        ulong RequiredDiskSpaceForExportProtocolSchemas { get; }
        string ExportBalanceConfiguration(string directory, Action<bool> completionCallback, FileServiceType fileServiceType, NetworkCredential credential);
        ulong RequiredDiskSpaceForExportBalanceConfiguration();

        string PreSelectedRootPathForNextCall { get; set; }
    }
}
