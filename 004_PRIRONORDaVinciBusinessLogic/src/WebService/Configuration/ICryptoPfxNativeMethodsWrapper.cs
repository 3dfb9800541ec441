/*
 * Validates raw PFX bytes and their password, working on byte arrays rather than file paths.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration
{
    public interface ICryptoPfxNativeMethodsWrapper
    {
        bool ValidatePfx(byte[] rawPfxData);

        CertificatePasswordValidation ValidatePfxPassword(byte[] rawPfxData, string password);
    }
}
