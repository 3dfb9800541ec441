using System.ComponentModel;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Reports a hard key that has been pressed and released. Setting Cancel stops the key from
    /// executing the command bound to it.
    /// </summary>
    public class KeyPressedEventArgs : CancelEventArgs
    {
        public KeyPressedEventArgs(KeyCode key)
        {
            Key = key;
        }

        public KeyCode Key { get; private set; }
    }
}
