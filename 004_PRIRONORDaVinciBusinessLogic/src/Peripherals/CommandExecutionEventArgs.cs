using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// The command of a key (zero, tare) started, terminated or failed.
    /// </summary>
    public class CommandExecutionEventArgs : EventArgs
    {
        public CommandExecutionEventArgs(Key key, CommandExecutionEvent commandExecutionEvent)
        {
            Key = key;
            CommandExecutionEvent = commandExecutionEvent;
        }

        public Key Key { get; private set; }

        public CommandExecutionEvent CommandExecutionEvent { get; private set; }
    }
}
