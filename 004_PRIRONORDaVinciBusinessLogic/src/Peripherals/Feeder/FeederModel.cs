namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder
{
    /// <summary>
    /// Feeder models; stored as int in the peripheral entity.
    /// </summary>
    public enum FeederModel
    {
        Unknown = 0,
        External
    }
}
