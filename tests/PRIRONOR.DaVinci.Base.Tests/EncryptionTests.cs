using System;
using System.IO;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public class EncryptionTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "DaVinciBaseTests" + Guid.NewGuid().ToString("N"));
        private readonly FileSystem.FileSystem _fileSystem;

        public EncryptionTests()
        {
            _fileSystem = new FileSystem.FileSystem(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private Aes256EncryptionService CreateService(string keyFile)
        {
            var path = Path.Combine(_fileSystem.Catalog.SystemDataDirectory, keyFile);
            Aes256EncryptionService.CreateKeyFile(_fileSystem, path, false);
            return new Aes256EncryptionService(_fileSystem, path);
        }

        [Fact]
        public void TextSurvivesRoundTripOnlyWithTheSameKey()
        {
            var service = CreateService("a.dat");
            var cipher = service.EncryptToBase64String("Secret 123 äöü");

            Assert.NotEqual("Secret 123 äöü", cipher);
            Assert.Equal("Secret 123 äöü", service.DecryptFromBase64String(cipher));
            string withOtherKey = null;
            try
            {
                withOtherKey = CreateService("b.dat").DecryptFromBase64String(cipher);
            }
            catch (SpectraInvalidOperationException)
            {
                // Mostly the padding check rejects a wrong key.
            }

            Assert.NotEqual("Secret 123 äöü", withOtherKey);
        }

        [Fact]
        public void KeyFileLivesUnderTheFileSystemRoot()
        {
            CreateService("a.dat");

            Assert.True(File.Exists(Path.Combine(_root, "FlashDisk", "System", "a.dat")));
        }
    }
}
