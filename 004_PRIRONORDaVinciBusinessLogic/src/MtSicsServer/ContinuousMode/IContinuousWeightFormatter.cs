/*
 * Formats a net weight sample, with a custom unit definition passed on each call, into a response
 * string, and exposes a separate ErrorResponse string.
 */
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    public interface IContinuousWeightFormatter
    {
        string CreateResponse(NetWeightSample weight, CustomUnitDefinition customUnitDefinition);
        
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Error")]
        string ErrorResponse { get; }
    }
}
