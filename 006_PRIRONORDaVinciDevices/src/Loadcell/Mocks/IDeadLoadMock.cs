/*
 * Lets a mock expose a settable dead-load signal-processing sample.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public interface IDeadLoadMock
    {
        SignalProcessingSample DeadLoad { get; set; }
    }
}
