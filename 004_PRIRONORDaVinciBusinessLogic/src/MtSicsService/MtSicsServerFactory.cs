/*
 * Factory delegate that builds an MT-SICS server from a description and a default operating mode.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    public delegate IMtSicsServer MtSicsServerFactory(string serverDescription, MtSicsServerOperatingMode defaultOperatingMode);
}
