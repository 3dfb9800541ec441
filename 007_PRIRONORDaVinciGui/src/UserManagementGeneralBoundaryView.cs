#region Using Directives

using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Navigatable view with no code of its own; its content and behaviour come from
    /// NavigatableView and any markup paired with it.
    /// </summary>
    public class UserManagementGeneralBoundaryView : NavigatableView
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref = "UserManagementGeneralBoundaryView" /> class.
        /// </summary>
        public UserManagementGeneralBoundaryView()
        {
        }
    }
}
