/*
 * Supplies the elevated-login scope and a view key for the extra-small layout only, so only boxes
 * from CreateExtraSmallMessageBox can be rendered with it.
 */
namespace PRIRONOR.DaVinci.Gui {
    using System;

    public class MessageBoxUiKeysProviderElevatedLogin : IMessageBoxUiKeysProvider {
        public string GetViewKey(MessageBoxType messageBoxSubtype) {
            string viewKey;
            switch (messageBoxSubtype) {
            case MessageBoxType.ExtraSmall:
                viewKey = Navigation.ViewKeys.ElevatedLoginMessageBoxExtraSmall;
                break;
            // Small, large-icon and busy-indicator boxes, and every other type, throw here.
            default:
                var message = "Unsupported message box subtype '" + messageBoxSubtype + "'.";
                throw new ArgumentOutOfRangeException("messageBoxSubtype", message);
            }

            return viewKey;
        }

        public string ScopeKey {
            get { return Navigation.ScopeKeys.ElevatedLoginMessageBox; }
        }
    }
}
