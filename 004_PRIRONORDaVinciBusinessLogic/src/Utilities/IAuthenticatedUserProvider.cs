/*
 * Exposes the current user and the GUI user separately, whether authentication is enabled, and an
 * event when the GUI user changes.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Interface for the authentication service
    /// </summary>
    public interface IAuthenticatedUserProvider
    {
        event EventHandler<UserChangedEventArgs> GuiUserChanged;

        User CurrentUser { get; }

        User GuiUser { get; }

        bool IsAuthenticationEnabled { get; }
    }
}
