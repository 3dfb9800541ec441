using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.AlibiMemory;

namespace PRIRONOR.DaVinci.BusinessLogic.AlibiMemory
{
    /// <summary>
    /// Settings of the simulated alibi memory (AlibiMemoryMock): whether alibi recording is switched on, kept as the mock
    /// setting MockAlibiIsEnabled.
    /// </summary>
    public class AlibiMemorySetting : IAlibiMemorySettings
    {
        public bool MockAlibiIsEnabled
        {
            get { return MockSettings.General.MockAlibiIsEnabled; }
            set { MockSettings.General.MockAlibiIsEnabled = value; }
        }
    }
}
