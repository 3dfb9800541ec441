/*
 * Maps message box types to the adjustment view keys and supplies the adjustment message box
 * scope, so a MessageBox built with this provider opens in that context.
 */
namespace PRIRONOR.DaVinci.Gui {
    using System;

    public class MessageBoxUiKeysProviderAdjustment : IMessageBoxUiKeysProvider {
        public string GetViewKey(MessageBoxType messageBoxSubtype) {
            string viewKey;
            // Five types have a view here; any other value, including an undefined enum value,
            // throws ArgumentOutOfRangeException naming that value.
            switch (messageBoxSubtype) {
            case MessageBoxType.Small:
                viewKey = Navigation.ViewKeys.AdjustmentMessageBoxSmall;
                break;
            case MessageBoxType.ExtraSmall:
                viewKey = Navigation.ViewKeys.AdjustmentMessageBoxExtraSmall;
                break;
            case MessageBoxType.SmallWithLargeIcon:
                viewKey = Navigation.ViewKeys.AdjustmentMessageBoxSmallLargeIcon;
                break;
            case MessageBoxType.MultipleWorkaction:
                viewKey = Navigation.ViewKeys.AdjustmentMultipleWorkaction;
                break;
            case MessageBoxType.ServiceRequest:
                viewKey = Navigation.ViewKeys.AdjustmentServiceRequest;
                break;
            default:
                var message = "Unsupported message box subtype '" + messageBoxSubtype + "'.";
                throw new ArgumentOutOfRangeException("messageBoxSubtype", message);
            }

            return viewKey;
        }

        public string ScopeKey {
            // Fixed scope, read by MessageBox.Show for navigation and again for the view model
            // lookup.
            get { return Navigation.ScopeKeys.AdjustmentMessageBox; }
        }
    }
}
