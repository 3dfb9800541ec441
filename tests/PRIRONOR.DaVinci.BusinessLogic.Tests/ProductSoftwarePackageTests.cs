using System;
using System.IO;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class ProductSoftwarePackageTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "davinci-package-" + Guid.NewGuid().ToString("N"));

        public ProductSoftwarePackageTests()
        {
            Directory.CreateDirectory(_root);
            var container = new IocContainer();
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            container.RegisterStaticInstance<IFileSystem>(new PRIRONOR.DaVinci.Base.FileSystem.FileSystem(_root));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ExtractApplication_EntryClimbingOutOfItsFolder_IsNotWrittenOutsideTheApplicationDirectory()
        {
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("Data/TerminalApplication/Sub/App.txt", "app");
                zip.AddEntry("Data/TerminalApplication/../Outside.txt", "outside");
                zip.Save(Path.Combine(_root, "Package.zip"));
            }

            var applicationDirectory = Path.Combine(_root, "Application");
            new ProductSoftwarePackage(_root, "Package.zip", true).ExtractApplication(applicationDirectory);

            Assert.True(File.Exists(Path.Combine(Path.Combine(applicationDirectory, "Sub"), "App.txt")));
            Assert.False(File.Exists(Path.Combine(_root, "Outside.txt")));
        }
    }
}
