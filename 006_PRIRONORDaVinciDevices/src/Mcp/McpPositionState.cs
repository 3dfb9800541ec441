/*
 * Position status of the mover. IntermediatePosition is zero and is therefore the default value.
 */
namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public enum McpPositionState
    {
        IntermediatePosition,
        Positioned,
        Error
    }
}
