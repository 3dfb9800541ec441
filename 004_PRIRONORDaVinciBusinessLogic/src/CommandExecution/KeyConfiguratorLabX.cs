/*
 * Builds the LabX key table through the base class's CreateKeyConfiguration during construction.
 * Mode changes then go through SetKeyMode, which refuses ExecuteOnly and treats PowerOn as
 * Standby. It also keeps linked keys in step: Door drives DoorLeft and DoorRight, and Standby
 * drives PowerOn.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    public class KeyConfiguratorLabX: KeyConfiguratorBase
    {
        public KeyConfiguratorLabX()
        {
            Configure();
        }
        private void Configure()
        {
            CreateKeyConfiguration(Key.TopFlyIn, false, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.RightFlyIn, false, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.LeftFlyIn, false, KeyMode.ExecuteOnly);
            CreateKeyConfiguration(Key.Standby, true, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.PowerOn, false, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.Tare, true, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.Zero, true, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.Home, true, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.DoorLeft, false, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.DoorRight, false, KeyMode.NotifyAndExecute);
            CreateKeyConfiguration(Key.Door, true, KeyMode.Disabled);
            CreateKeyConfiguration(Key.AddResult, true, KeyMode.Disabled);
            CreateKeyConfiguration(Key.LightBarrier, true, KeyMode.Disabled);
        }

        public override void SetKeyMode(Key key, KeyMode keyMode)
        {
            // The check runs before any mapping or update, so a refused call leaves every key
            // unchanged, including keys that Configure created with ExecuteOnly.
            if (keyMode == KeyMode.ExecuteOnly)
            {
                throw new InvalidOperationException("No valid key mode for LabX.");
            }

            // Mapping first routes PowerOn through the Standby branch. For example,
            // SetKeyMode(PowerOn, Disabled) updates PowerOn below and then Standby through the
            // base call.
            key = MapToLabXCommand(key);

            // The linked keys are updated before the base call sets Door itself.
            if (key == Key.Door)
            {
                Update(Key.DoorLeft, keyMode);
                Update(Key.DoorRight, keyMode);
            }

            if (key == Key.Standby)
            {
                Update(Key.PowerOn, keyMode);
            }

            base.SetKeyMode(key, keyMode);
        }
        /// <summary>
        /// PowerOn is the only key that is renamed; every other key passes through unchanged.
        /// </summary>
        private static Key MapToLabXCommand(Key command)
        {
            if (command == Key.PowerOn)
            {
                return Key.Standby;
            }
            return command;
        }
    }
}
