namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service used to install operating system, boot loader and splash screen images.
    /// </summary>
    public interface IOperatingSystemImageInstallerService : IDisposable
    {
        void InstallOperatingSystem(string imagePath);
        void InstallBootLoader(string imagePath);
        void ReadBootLoaderConfiguration(string configFilePath);
        void WriteBootLoaderConfiguration(string configFilePath);
        void InstallSplashScreen(string imagePath);
        void Reboot();
        void Reboot(int rebootDelay);
        void FactoryReset(FactoryReset type);
        void FactoryReset(FactoryReset type, int rebootDelay);
        void FactoryReset(int type);
        void FactoryReset(int type, int rebootDelay);
    }
}
