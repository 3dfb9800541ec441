/*
 * A peripheral reached over the network at a settable host name and port.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface INetworkPeripheral : IPeripheral
    {
        string HostName { get; set; }

        int Port { get; set; }

        bool IsHostReachable { get; }
    }
}
