#region Using Directives

using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigatable view with no code of its own; layout and behaviour come from NavigatableView and
    /// any paired markup.
    /// </summary>
    public class UserManagementListBoundaryView : NavigatableView
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref = "UserManagementListBoundaryView" /> class.
        /// </summary>
        public UserManagementListBoundaryView()
        {
        }
    }
}
