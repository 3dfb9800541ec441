/*
 * Parameterless factory delegate that returns an IWeightObserver each time it is invoked.
 */
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    internal delegate IWeightObserver WeightObserverFactory();
}
