using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Authentication implementation.
    /// </summary>
    public class Authentication : IAuthenticatedUserProvider, IAuthenticationProvider
    {
        /// <summary>
        /// Guards _guiUser so readers and SetGuiUser see a consistent reference across threads.
        /// </summary>
        private readonly object _lock = new object();
        private User _guiUser;
        private readonly ISecuritySettings _securitySettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="Authentication" /> class.
        /// </summary>
        /// <param name="securitySettings">Security settings.</param>
        public Authentication(ISecuritySettings securitySettings)
        {
            _securitySettings = ParameterHelper.ThrowIfNull(securitySettings, "securitySettings");
        }

        /// <summary>
        /// Occurs when GUI user changes.
        /// </summary>
        public event EventHandler<UserChangedEventArgs> GuiUserChanged;
        
        /// <summary>
        /// Gets the currently authenticated user.
        /// </summary>
        /// <value>The currently authenticated user, <see langword="null" /> if no user is currently authenticated.</value>
        public User CurrentUser
        {
            // Same value as GuiUser; this class keeps no separate notion of current user.
            get { return GuiUser; }
        }

        /// <summary>
        /// Gets the currently authenticated GUI user.
        /// </summary>
        /// <value>The currently authenticated user, <see langword="null" /> if no user is currently authenticated.</value>
        public User GuiUser
        {
            get
            {
                User user;
                lock (_lock)
                {
                    user = _guiUser;
                }

                return user;
            }
        }

        /// <summary>
        /// Gets a value indicating whether authentication is enabled.
        /// </summary>
        /// <value><see langword="true" /> if authentication is enabled; <see langword="false" /> otherwise.</value>
        public bool IsAuthenticationEnabled
        {
            get { return _securitySettings.UserManagementEnabled; }
        }

        /// <summary>
        /// Sets the GUI user.
        /// </summary>
        /// <param name="user">The user.</param>
        public void SetGuiUser(User user)
        {
            bool raiseEvent = false;
            User previousUser = null;

            // Compare and swap happen under the lock so two concurrent callers cannot both report
            // the same previous user.
            lock (_lock)
            {
                // Setting the same user again, including null to null, raises no event.
                if (object.Equals(_guiUser, user) == false)
                {
                    previousUser = _guiUser;
                    _guiUser = user;
                    raiseEvent = true;
                }
            }

            if (raiseEvent)
            {
                // Raised outside the lock so handlers can read GuiUser or call SetGuiUser without
                // deadlocking.
                this.GuiUserChanged.Raise(this, new UserChangedEventArgs(user, previousUser));
            }
        }
    }
}
