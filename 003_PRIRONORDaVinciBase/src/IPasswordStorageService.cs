namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Interface for retrieving a password.
    /// </summary>
    public interface IPasswordStorageService
    {
        /// <summary>
        /// Stores the password in the key store.
        /// </summary>
        /// <param name="password">The password to be stored.</param>
        /// <param name="identifier">The identifier of the KeyValue object.</param>
        void StorePassword(string password, string identifier);

        /// <summary>
        /// Loads the password from the key store.
        /// </summary>
        /// <param name="identifier">The identifier of the KeyValue object.</param>
        /// <returns>The loaded password. Returns null, iff there is no password stored for the given identifier.</returns>
        string LoadPassword(string identifier);

        /// <summary>
        /// Deletes the password from the key store.
        /// </summary>
        /// <param name="identifier">The identifier of key.</param>
        void DeletePassword(string identifier);
    }
}
