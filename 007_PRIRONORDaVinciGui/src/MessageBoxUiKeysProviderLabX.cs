/*
 * Maps message box types to the LabX view keys and supplies the LabX message box scope, covering
 * the same five types as the adjustment provider.
 */
namespace PRIRONOR.DaVinci.Gui {
    using System;

    public class MessageBoxUiKeysProviderLabX : IMessageBoxUiKeysProvider {
        public string GetViewKey(MessageBoxType messageBoxSubtype) {
            string viewKey;
            // A type outside the five listed cases, including an undefined enum value, throws
            // ArgumentOutOfRangeException with the value in the message.
            switch (messageBoxSubtype) {
            case MessageBoxType.Small:
                viewKey = Navigation.ViewKeys.LabXMessageBoxSmall;
                break;
            case MessageBoxType.ExtraSmall:
                viewKey = Navigation.ViewKeys.LabXMessageBoxExtraSmall;
                break;
            case MessageBoxType.SmallWithLargeIcon:
                viewKey = Navigation.ViewKeys.LabXMessageBoxSmallLargeIcon;
                break;
            case MessageBoxType.MultipleWorkaction:
                viewKey = Navigation.ViewKeys.LabXMultipleWorkaction;
                break;
            case MessageBoxType.ServiceRequest:
                viewKey = Navigation.ViewKeys.LabXServiceRequest;
                break;
            default:
                var message = "Unsupported message box subtype '" + messageBoxSubtype + "'.";
                throw new ArgumentOutOfRangeException("messageBoxSubtype", message);
            }

            return viewKey;
        }

        public string ScopeKey {
            // Fixed scope, read by MessageBox.Show and its view model lookup.
            get { return Navigation.ScopeKeys.LabXMessageBox; }
        }
    }
}
