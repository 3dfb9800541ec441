using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of installing
    /// a certificate for the web service settings.
    /// </summary>
    public interface IWebServiceCertificateGuiService
    {
        /// <summary>
        /// The callback receives the chosen CertificateAction and two string values describing the
        /// certificate to install.
        /// </summary>
        void HandleWebServiceSettingsCertificateInstallation(
            Action<CertificateAction, string, string> certificateInstallationCallback);
        
        /// <summary>
        /// Current wizard step; None when no import is in progress.
        /// </summary>
        ImportCertificateState State { get; }
    }
}
