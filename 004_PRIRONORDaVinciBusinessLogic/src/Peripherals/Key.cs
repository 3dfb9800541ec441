namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Values follow declaration order from 0.
    /// </summary>
    public enum Key
    {
        TopFlyIn,
        RightFlyIn,
        LeftFlyIn,
        Standby,
        PowerOn,
        Tare,
        Zero,
        Home,
        DoorLeft,
        DoorRight,
        Door,
        AddResult,
        LightBarrier
    }
}
