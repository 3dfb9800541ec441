namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Service installing optional components (files and registry settings).
    /// </summary>
    public interface IOptionalComponentsInstallerService : IDisposable
    {
        void InstallOptionalComponent(string componentRootDirectory);
        IEnumerable<string> InstalledOptionalComponents { get; }
    }
}
