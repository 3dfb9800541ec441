namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service used to manage the splash screen.
    /// </summary>
    public interface ISplashScreenService : IDisposable
    {
        bool Visible { get; }
        void Show();
        void Hide();
        void WriteText(int locationId, string text, bool bold);
        void Clear();
    }
}
