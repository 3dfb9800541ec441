/*
 * Event data carrying one McpState, which only the constructor assigns.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public class McpStateEventArgs: EventArgs
    {
        public McpStateEventArgs(McpState state)
        {
            State = state;
        }
        
        public McpState State { get; private set; }
    }
}
