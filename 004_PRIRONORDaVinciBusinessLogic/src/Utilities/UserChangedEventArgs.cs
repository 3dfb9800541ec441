using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities
{
    /// <summary>
    /// Contains information about the User which has been changed.
    /// </summary>
    public class UserChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserChangedEventArgs"/> class.
        /// </summary>
        /// <param name="currentUser">The current user.</param>
        /// <param name="previousUser">The previous user.</param>
        public UserChangedEventArgs(User currentUser, User previousUser)
        {
            // Either user may be null; nothing here checks them.
            CurrentUser = currentUser;
            PreviousUser = previousUser;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current user.
        /// </summary>
        public User CurrentUser { get; private set; }

        /// <summary>
        /// Gets the previous user.
        /// </summary>
        public User PreviousUser { get; private set; }

        #endregion
    }
}
