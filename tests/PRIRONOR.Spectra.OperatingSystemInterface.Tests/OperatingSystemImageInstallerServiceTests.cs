namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using Xunit;

    public class OperatingSystemImageInstallerServiceTests
    {
        [Fact]
        public void InstallerCreatedWithoutArgumentsRequestsTheReboot()
        {
            var installer = new OperatingSystemImageInstallerService();

            installer.Reboot();
            installer.Reboot(500);
        }
    }
}
