/*
 * Outcomes of validating a certificate file password; Success is zero and each other member names
 * a specific failure.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration
{
    public enum CertificatePasswordValidation
    {
        Success,
        InvalidPassword,
        Error,
        InvalidPfxFormat,
        InvalidPasswordLength,
        KeyLengthInvalid,
        PasswordMismatch,
        PasswordToLong,
    }
}
