/*
 * Event data carrying a key and its new mode. Both values are fixed by the constructor, since the
 * setters are private.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

    public class KeyConfigurationChangedEventArgs : EventArgs
    {
        public KeyConfigurationChangedEventArgs(Key key, KeyMode keyMode)
        {
            this.Key = key;
            this.KeyMode = keyMode;
        }

        public Key Key { get; private set; }

        public KeyMode KeyMode { get; private set; }
    }
}
