using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// A key was released or long pressed.
    /// </summary>
    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Key key, KeyEvent keyEvent)
        {
            Key = key;
            KeyEvent = keyEvent;
        }

        public Key Key { get; private set; }

        public KeyEvent KeyEvent { get; private set; }
    }
}
