/*
 * Supplies the view keys without a prefix and the plain MessageBox scope, covering the same five
 * types as the adjustment and LabX providers.
 */
namespace PRIRONOR.DaVinci.Gui {
    using System;

    public class MessageBoxUiKeysProviderStandalone : IMessageBoxUiKeysProvider {
        public string GetViewKey(MessageBoxType messageBoxSubtype) {
            string viewKey;
            // Busy-indicator boxes arrive here as SmallWithLargeIcon, so they share the large-icon
            // view. Any unlisted value throws ArgumentOutOfRangeException.
            switch (messageBoxSubtype) {
            case MessageBoxType.Small:
                viewKey = Navigation.ViewKeys.MessageBoxSmall;
                break;
            case MessageBoxType.ExtraSmall:
                viewKey = Navigation.ViewKeys.MessageBoxExtraSmall;
                break;
            case MessageBoxType.SmallWithLargeIcon:
                viewKey = Navigation.ViewKeys.MessageBoxSmallLargeIcon;
                break;
            case MessageBoxType.MultipleWorkaction:
                viewKey = Navigation.ViewKeys.MultipleWorkaction;
                break;
            case MessageBoxType.ServiceRequest:
                viewKey = Navigation.ViewKeys.ServiceRequest;
                break;
            default:
                var message = "Unsupported message box subtype '" + messageBoxSubtype + "'.";
                throw new ArgumentOutOfRangeException("messageBoxSubtype", message);
            }

            return viewKey;
        }

        public string ScopeKey {
            // Fixed scope, used for navigation and for the view model lookup.
            get { return Navigation.ScopeKeys.MessageBox; }
        }
    }
}
