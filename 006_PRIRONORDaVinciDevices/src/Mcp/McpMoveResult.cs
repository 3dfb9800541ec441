/*
 * Outcome passed to move callbacks. DeviceInUse is zero and is therefore the default.
 */
namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public enum McpMoveResult
    {
        DeviceInUse,
        PositionNotReached,
        MovementCancelled,
        Success
    }
}
