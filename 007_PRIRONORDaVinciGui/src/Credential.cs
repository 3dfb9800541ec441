namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Returns Credentials from Popup Credential
    /// </summary>
    public class Credential
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Credential" /> class.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="password">The password.</param>
        public Credential(string userId, string password)
        {
            // The values are kept exactly as passed; neither null nor an empty string is rejected
            // here.
            UserId = userId;
            Password = password;
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        public string UserId { get; }

        /// <summary>
        /// Gets the password.
        /// </summary>
        public string Password { get; }
    }
}
