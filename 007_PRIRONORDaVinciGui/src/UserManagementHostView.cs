#region Using Directives

using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigatable view with no members of its own; everything it does comes from NavigatableView.
    /// </summary>
    public class UserManagementHostView : NavigatableView
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref = "UserManagementHostView" /> class.
        /// </summary>
        public UserManagementHostView()
        {
        }
    }
}
