namespace PRIRONOR.DaVinci.Base
{
    using System.Diagnostics.CodeAnalysis;
    using System.Net;

    /// <summary>
    /// Interface for retrieving the credentials of the LabX user that is signed in. The credentials contain UserName, Password and Domain.
    /// </summary>
    public interface ICredentialStorageService
    {
        /// <summary>
        /// Gets the credentials of the default user, i.e. the authentification credentials that should be used in situation when no user is signed in!
        /// </summary>
        /// <returns>
        /// The credentials of the default user.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Function retrieves different parts from different storages.")]
        NetworkCredential LoadCredentials();

        /// <summary>
        /// This function stores credentials (e.g. of a LabX user).
        /// </summary>
        /// <param name="credential">The credentials of the LabX user to be stored.</param>
        void StoreCredentials(NetworkCredential credential);

        /// <summary>
        /// This function deletes credentials (e.g. those of the LabX user signed out).
        /// </summary>
        void DeleteCredentials();
    }
}
