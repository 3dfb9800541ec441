using System.ComponentModel;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.License
{
    /// <summary>
    /// Keeps the user's agreement to the EULA. The agreement is stored in the general settings
    /// (SystemSettings.General.IsLicenseAgreed), so it survives restarts; agreeing once is final.
    /// </summary>
    /// <remarks>
    /// Written from its callers: LicenseMonitorCreatorAndActivator creates it, the
    /// state machine and the GUI read IsEulaAgreed, and the GUI's licence view calls AgreeEula.
    /// </remarks>
    public class LicenseService : ILicenseService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LicenseService));

        private readonly IGeneralSettings _generalSettings;

        public LicenseService()
            : this(SystemSettings.General)
        {
        }

        internal LicenseService(IGeneralSettings generalSettings)
        {
            _generalSettings = generalSettings;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsEulaAgreed
        {
            get { return _generalSettings.IsLicenseAgreed; }
        }

        public void AgreeEula()
        {
            if (_generalSettings.IsLicenseAgreed)
            {
                return;
            }

            _generalSettings.IsLicenseAgreed = true;
            Log.Info("EULA agreed.");

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("IsEulaAgreed"));
            }
        }
    }
}
