/*
 * Pairs a position number with its ContainerStatus. Only the constructor sets both values, since
 * their setters are private.
 */
using PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette;

namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public class McpContainerPositionAndStatus
    {
        public McpContainerPositionAndStatus(int position, ContainerStatus status)
        {
            Position = position;
            Status = status;
        }

        public int Position { get; private set; }
        public ContainerStatus Status { get; private set; }
    }
}
