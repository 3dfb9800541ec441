/*
 * Device health states. With no explicit values, Ready is zero and is therefore the default.
 */
namespace PRIRONOR.DaVinci.Devices.Mcp
{
    public enum McpDeviceState
    {
        Ready,
        InitializationError,
        TempOrOverCurrentError,
        ConnectionError,
        NotAvailable
    }
}
