#region Using Directives

using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigatable view with no code of its own; everything it shows comes from NavigatableView and
    /// any paired markup.
    /// </summary>
    public class UserManagementUserAssignedGroupsBoundaryView : NavigatableView
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref = "UserManagementUserAssignedGroupsBoundaryView" /> class.
        /// </summary>
        public UserManagementUserAssignedGroupsBoundaryView()
        {
        }
    }
}
