/*
 * Exports a weighing task's protocol; it returns a string at once and the outcome through an
 * OutputResultCallback. The longer overload also names a root path and a file service type.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    public interface IWeighingProtocolExporter
    {
        string ExportWeighingProtocol(IWeighingTask task, OutputResultCallback completionCallback);
        string ExportWeighingProtocol(IWeighingTask task, string rootPath, FileServiceType fileServiceType, OutputResultCallback completionCallback);
    }
}
