namespace PRIRONOR.DaVinci.Devices.AlibiMemory
{
    /// <summary>
    /// Settings of the simulated alibi memory (AlibiMemoryMock): whether alibi recording is switched on.
    /// </summary>
    public class AlibiMemorySetting : IAlibiMemorySettings
    {
        public bool MockAlibiIsEnabled { get; set; }
    }
}
