/*
 * Configures all thirteen keys for standalone use with ExecuteOnly, clearing any earlier entries
 * first. PowerOn is the only key created with false for the flag. SetKeyMode is not overridden
 * here, so mode changes follow the base class rules alone.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    public class KeyConfiguratorStandalone: KeyConfiguratorBase
    {
        public KeyConfiguratorStandalone()
        {
            Configure();
        }
        private void Configure()
        {
            // Clearing first means the table holds exactly the entries created below, whatever the
            // base constructor may already have added.
            ClearConfiguration();

            CreateKeyConfiguration(Key.TopFlyIn, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.RightFlyIn, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.LeftFlyIn, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Standby, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.PowerOn, false, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Tare, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Zero, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Home, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.DoorLeft, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.DoorRight, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Door, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.AddResult, true, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.LightBarrier, true, KeyMode.ExecuteOnly);
        }
    }
}
