/*
 * Pairs a position number with its McpPositionState. Only the constructor assigns them, as both
 * setters are private.
 */
namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public class McpPositionAndState
    {
        public McpPositionAndState(int position, McpPositionState mcpPositionState)
        {
            Position = position;
            PositionState = mcpPositionState;
        }

        public int Position { get; private set; }
        public McpPositionState PositionState { get; private set; }
    }
}
