/*
 * Carries the new and previous GUI user for GuiUserChanged; either may be null when no user is
 * logged in, and both stay fixed after construction.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    using System;
    using UserManagement;

    public class GuiUserChangedEventArgs : EventArgs
    {
        public GuiUserChangedEventArgs(IUser currentUser, IUser previousUser)
        {
            CurrentUser = currentUser;
            PreviousUser = previousUser;
        }

        public IUser PreviousUser { get; private set; }
        public IUser CurrentUser { get; private set; }
    }
}
