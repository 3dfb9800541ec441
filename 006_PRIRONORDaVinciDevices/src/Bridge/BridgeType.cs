namespace PRIRONOR.DaVinci.Devices.Bridge
{
    /// <summary>
    /// Unknown is the default and first value.
    /// </summary>
    public enum BridgeType
    {
        Unknown,

        Magnus,

        Precious,

        Modulus
    }
}
