/*
 * Message box layout variants, including multiple-workaction and service request kinds.
 */
namespace PRIRONOR.DaVinci.Gui {

    public enum MessageBoxType {
        Small,

        ExtraSmall,

        SmallWithLargeIcon,

        MultipleWorkaction,

        ServiceRequest
    }
}
