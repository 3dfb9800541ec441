/*
 * Holds a generated private key and public key together for IKeyPair without disposing either;
 * each key keeps its own cleanup.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal class CryptographyKeyPair : IKeyPair
    {
        private readonly CryptographyKey _privateKey;
        private readonly CryptographyKey _publicKey;

        public CryptographyKeyPair(CryptographyKey privateKey, CryptographyKey publicKey)
        {
            _privateKey = privateKey;
            _publicKey = publicKey;
        }

        public IKey PublicKey
        {
            get { return _publicKey; }
        }

        public IKey PrivateKey
        {
            get { return _privateKey; }
        }
    }
}
