/*
 * User management areas: general, users or groups, with None as default.
 */
namespace PRIRONOR.DaVinci.Gui {
    public enum UserManagementArea {
        None,

        General,

        Users,

        Groups
    }
}
