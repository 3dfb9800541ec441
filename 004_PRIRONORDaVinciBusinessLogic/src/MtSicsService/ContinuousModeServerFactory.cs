/*
 * Factory delegate that creates a continuous mode server for a given isNetwork flag.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    public delegate IContinuousModeServer ContinuousModeServerFactory(bool isNetwork);
}
