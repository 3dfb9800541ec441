namespace PRIRONOR.Spectra.Cryptography.Tests
{
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using Xunit;

    public class CryptographyTests
    {
        private static readonly Lazy<RsaPrivateKey> PrivateKey = new Lazy<RsaPrivateKey>(() => RsaPrivateKey.GenerateNewKey(1024));

        private static byte[] Hex(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        [Fact]
        public void EncryptCbc_PrefixesTheIvAndMatchesTheNistVector()
        {
            byte[] key = Hex("2b7e151628aed2a6abf7158809cf4f3c");
            byte[] iv = Hex("000102030405060708090a0b0c0d0e0f");
            byte[] plain = Hex("6bc1bee22e409f96e93d7e117393172a");

            byte[] encrypted = AesAlgorithm.EncryptCbc(key, plain, iv);

            Assert.Equal(iv, encrypted.Take(16));
            Assert.Equal(Hex("7649abac8119b246cee98e9b12e9197d"), encrypted.Skip(16).Take(16));
            Assert.Equal(plain, AesAlgorithm.DecryptCbc(key, encrypted));
        }

        [Fact]
        public void EncryptCbc_WithARandomIvDecryptsBack()
        {
            byte[] key = Hasher.CreateRandomBytes(32);
            byte[] plain = Encoding.UTF8.GetBytes("balance settings");

            Assert.Equal(plain, AesAlgorithm.DecryptCbc(key, AesAlgorithm.EncryptCbc(key, plain)));
        }

        [Fact]
        public void EncryptEcb_MatchesTheFipsVectorAndDecryptsBack()
        {
            byte[] key = Hex("000102030405060708090a0b0c0d0e0f");
            byte[] plain = Hex("00112233445566778899aabbccddeeff");

            byte[] encrypted = AesAlgorithm.EncryptEcb(key, plain);

            Assert.Equal(Hex("69c4e0d86a7b0430d8cdb78070b4c55a"), encrypted.Take(16));
            Assert.Equal(plain, AesAlgorithm.DecryptEcb(key, encrypted));
        }

        [Fact]
        public void Aes_RefusesBadKeysDataAndIv()
        {
            byte[] data = { 1 };
            Assert.Throws<ArgumentOutOfRangeException>(() => AesAlgorithm.EncryptEcb(new byte[15], data));
            Assert.Throws<ArgumentOutOfRangeException>(() => AesAlgorithm.EncryptCbc(new byte[16], new byte[0]));
            Assert.Throws<ArgumentOutOfRangeException>(() => AesAlgorithm.EncryptCbc(new byte[16], data, new byte[8]));
            Assert.Throws<ArgumentNullException>(() => AesAlgorithm.DecryptCbc(null, data));
        }

        [Fact]
        public void DecryptCbc_WithTheWrongKeyFailsAsSpectraError()
        {
            byte[] encrypted = AesAlgorithm.EncryptCbc(new byte[16], new byte[20]);
            byte[] otherKey = Enumerable.Repeat((byte)7, 16).ToArray();

            Assert.Throws<SpectraInvalidOperationException>(() => AesAlgorithm.DecryptCbc(otherKey, encrypted));
        }

        [Fact]
        public void Rsa_EncryptsWithThePublicKeyAndDecryptsWithThePrivateKey()
        {
            byte[] secret = Encoding.UTF8.GetBytes("session key");
            RsaPublicKey publicKey = PrivateKey.Value.PublicKey;

            Assert.Equal(1024, publicKey.KeyBitLength);
            Assert.Equal(secret, RsaAlgorithm.Decrypt(PrivateKey.Value, RsaAlgorithm.Encrypt(publicKey, secret)));
        }

        [Fact]
        public void RsaPublicKey_BuiltFromModulusAndExponentEncryptsForTheSameKey()
        {
            RsaPublicKey original = PrivateKey.Value.PublicKey;
            var rebuilt = new RsaPublicKey(original.GetModulus(), original.GetExponent());

            Assert.Equal(original.GetCapi1Blob(), rebuilt.GetCapi1Blob());
            Assert.Equal(new byte[] { 9 }, RsaAlgorithm.Decrypt(PrivateKey.Value, RsaAlgorithm.Encrypt(rebuilt, new byte[] { 9 })));
        }

        [Fact]
        public void Rsa_RefusesDataWithoutRoomForPaddingAndForeignBlobs()
        {
            RsaPublicKey publicKey = PrivateKey.Value.PublicKey;

            Assert.Throws<ArgumentOutOfRangeException>(() => RsaAlgorithm.Encrypt(publicKey, new byte[128 - 10]));
            Assert.Throws<ArgumentOutOfRangeException>(() => RsaAlgorithm.Encrypt(publicKey, new byte[0]));
            Assert.Throws<ArgumentException>(() => new RsaPublicKey(new byte[20]));
        }

#pragma warning disable 618
        [Fact]
        public void RsaEncrypter_EncryptsForTheGivenModulusAndRefusesLongExponents()
        {
            using (var csp = new RSACryptoServiceProvider(1024))
            {
                RSAParameters parameters = csp.ExportParameters(false);
                using (var encrypter = new RsaEncrypter(parameters.Exponent, parameters.Modulus))
                {
                    Assert.Equal(new byte[] { 1, 2 }, csp.Decrypt(encrypter.Encrypt(new byte[] { 1, 2 }), false));
                }

                Assert.Throws<ArgumentOutOfRangeException>(() => new RsaEncrypter(new byte[5], parameters.Modulus));
            }
        }
#pragma warning restore 618

        [Fact]
        public void Hasher_CalculatesSha1AndCreatesRandomBytes()
        {
            Assert.Equal(Hex("a9993e364706816aba3e25717850c26c9cd0d89d"), Hasher.CalculateHash(Encoding.ASCII.GetBytes("abc")));
            Assert.Equal(24, Hasher.CreateRandomBytes(24).Length);
        }
    }
}
