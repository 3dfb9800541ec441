using PRIRONOR.Spectra.XamlBridge.Bridge;
using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    /// <summary>
    /// Provides access to the functions of the hard key controllers.
    /// </summary>
    public static class HardKeyController
    {
        /// <summary>
        /// Event thrown when an hardkey is pressed.
        /// </summary>
        public static event EventHandler<KeyPressedEventArgs> KeyPressed
        {
            add
            {
                // Subscriptions go straight to the shared bridge; unsubscribe with the same
                // delegate to avoid keeping the handler alive.
                BridgeRoot.DataBindingBridge.KeyPressed += value;
            }
            remove
            {
                BridgeRoot.DataBindingBridge.KeyPressed -= value;
            }
        }

        /// <summary>
        /// Disable hard keys.
        /// </summary>
        public static bool DisableHardKeys
        {
            get
            {
                return BridgeRoot.DataBindingBridge.DisableHardKeys;
            }

            set
            {
                // This flag lives on the bridge, so setting it affects every caller until it is
                // set back.
                BridgeRoot.DataBindingBridge.DisableHardKeys = value;
            }
        }
    }
}
