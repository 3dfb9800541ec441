namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// A host that talks MT-SICS to the balance over a USB virtual COM port.
    /// </summary>
    public interface IMtSicsClient : IRs232Peripheral, IEndOfLineConfiguration
    {
    }
}
