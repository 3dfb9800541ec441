using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// Passes the key events and the zero/tare command execution events that the user interface
    /// raises on to their subscribers (the MT-SICS K command, the web service).
    /// </summary>
    public class KeyEventHandlerService : IKeyEventHandlerService
    {
        public event EventHandler<KeyEventArgs> KeyEvent;

        public event EventHandler<CommandExecutionEventArgs> ZeroTareCommandExecutionEvent;

        public void RaiseKeyEvent(Key key, KeyEvent keyEvent)
        {
            EventHandler<KeyEventArgs> handler = KeyEvent;
            if (handler != null)
            {
                handler(this, new KeyEventArgs(key, keyEvent));
            }
        }

        public void RaiseZeroTareCommandExecutionEvent(Key key, CommandExecutionEvent executionEvent)
        {
            EventHandler<CommandExecutionEventArgs> handler = ZeroTareCommandExecutionEvent;
            if (handler != null)
            {
                handler(this, new CommandExecutionEventArgs(key, executionEvent));
            }
        }
    }
}
