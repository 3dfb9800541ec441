namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration
{
    /// <summary>
    /// Stores and validates the pfx certificate.
    /// </summary>
    public interface ICertificateService
    {
        /// <summary>
        /// Takes an absolute path to the pfx file.
        /// </summary>
        bool StorePfxFile(string pfxFileAbsolutePath);

        /// <summary>
        /// Gets the content of stored pfx file. If no pfx file is present, 0 length array is returned. 
        /// </summary>
        byte[] GetPfxFileContent();

        /// <summary>
        /// Deletes stored pfx file.
        /// </summary>
        /// <returns>True if there was a file to be deleted, false elsewhere.</returns>
        bool DeletePfxFile();

        /// <summary>
        /// Validates given path to .pfx file. Returns true if file contains certificate of requested format, false elsewhere.
        /// </summary>
        /// <param name="pfxFileAbsolutePath"></param>
        bool ValidatePfx(string pfxFileAbsolutePath);

        /// <summary>
        /// Validates entered password with pfx file. 
        /// </summary>
        /// <param name="pfxFileAbsolutePath"></param>
        /// <param name="password"></param>
        CertificatePasswordValidation ValidatePfxPassword(string pfxFileAbsolutePath, string password);
    }
}
