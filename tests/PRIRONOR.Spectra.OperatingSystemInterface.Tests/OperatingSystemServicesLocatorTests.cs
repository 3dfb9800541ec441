namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.Drawing;
    using System.IO;
    using Xunit;

    [Collection("OperatingSystem")]
    public class OperatingSystemServicesLocatorTests : IDisposable
    {
        public OperatingSystemServicesLocatorTests()
        {
            OperatingSystemServicesLocator.Initialize();
        }

        public void Dispose()
        {
            OperatingSystemServicesLocator.Cleanup();
        }

        [Fact]
        public void InitializeHandsOutOneInstancePerServiceUntilCleanup()
        {
            var statusLight = OperatingSystemServicesLocator.Current.GetInstance<IStatusLightService>();

            Assert.Same(statusLight, OperatingSystemServicesLocator.Current.GetInstance<IStatusLightService>());
            Assert.NotNull(OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>());
            Assert.Throws<NotSupportedException>(() => OperatingSystemServicesLocator.Current.GetInstance<ITouchControlService>());

            OperatingSystemServicesLocator.Cleanup();

            Assert.Throws<InvalidOperationException>(() => OperatingSystemServicesLocator.Current);
        }

        [Fact]
        public void StatusLightKeepsColorAndTheOtherConfigValue()
        {
            var statusLight = OperatingSystemServicesLocator.Current.GetInstance<IStatusLightService>();

            statusLight.Color = Color.FromArgb(255, 16, 32);
            statusLight.Resolution = 30;
            statusLight.Speed = 700;

            Assert.Equal(Color.FromArgb(255, 16, 32).ToArgb(), statusLight.Color.ToArgb());
            Assert.Equal(700, statusLight.Speed);
            Assert.Equal(30, statusLight.Resolution);
        }

        [Fact]
        public void SplashScreenShowsWrittenText()
        {
            var splashScreen = OperatingSystemServicesLocator.Current.GetInstance<ISplashScreenService>();

            splashScreen.Show();
            splashScreen.WriteText(1, "Starting", true);

            Assert.True(splashScreen.Visible);
            splashScreen.Hide();
            Assert.False(splashScreen.Visible);
        }

        [Fact]
        public void ImageInstallerRejectsMissingImageAndAcceptsExistingOne()
        {
            var installer = OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>();
            var image = Path.GetTempFileName();
            try
            {
                Assert.Throws<FileNotFoundException>(() => installer.InstallOperatingSystem(image + ".missing"));
                installer.InstallOperatingSystem(image);
            }
            finally
            {
                File.Delete(image);
            }
        }
    }
}
