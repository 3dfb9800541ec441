using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.License.Lri;
using PRIRONOR.DaVinci.Devices.Settings;
using PRIRONOR.Spectra.BaseFramework;
using VendorLri = PRIRONOR.VALBEMEX.Licensing.lri;

namespace PRIRONOR.DaVinci.BusinessLogic.License
{
    /// <summary>
    /// Licence check and activation of the terminal's software options (e.g. SQC).
    /// A licence info record is licensed when a short activation code (SAC) stored for it in the
    /// licence settings decodes as valid (CRC), names the record's product (ProductId = TenantId,
    /// ProductEdition = SoftwareOption), at least its version and level, this terminal's hardware
    /// id, and has not expired. The licence registration information (LRI) handed to the user
    /// for ordering a code carries the same fields, so codes issued for it validate here.
    /// </summary>
    /// <remarks>
    /// Written from its creator (LicenseManagerCreator) and its callers (007's
    /// LicenseGuiService, DaVinciLicenseInfo). Not known from the callers and chosen here (the
    /// same rule is used for the LRI and for checking, so codes issued for this LRI validate; codes
    /// stored by an earlier implementation may not):
    /// - the hardware id (20 bits, 4 base-32 characters) is derived from the bridge serial number
    ///   by a 32-bit FNV-1a hash over its upper-case text, low 20 bits;
    /// - the mapping TenantId -> ProductId and SoftwareOption -> ProductEdition;
    /// - the settings key of a stored code: TenantId.SoftwareOption.
    /// The master licence key flag that the creator passes (a mock setting) licenses nothing here:
    /// every licence needs its own valid activation code.
    /// </remarks>
    public class LicenseManager : ILicenseManager
    {
        private const int HardwareIdBits = 20;

        private static readonly ILog Log = LogManager.GetLogger(typeof(LicenseManager));

        private readonly object _lock = new object();
        private readonly ILriFactory _lriFactory;
        private readonly ILicenseSettings _licenseSettings;
        private readonly Func<string> _bridgeSerialNumberProvider;
        private readonly HashSet<LicenseInfoRecord> _configurableLicenseInfos = new HashSet<LicenseInfoRecord>();

        public LicenseManager(ILriFactory lriFactory, ILicenseSettings licenseSettings, Func<string> bridgeSerialNumberProvider, bool isMasterLicenceKeyActive)
        {
            _lriFactory = lriFactory.ThrowIfNull("lriFactory");
            _licenseSettings = licenseSettings.ThrowIfNull("licenseSettings");
            _bridgeSerialNumberProvider = bridgeSerialNumberProvider.ThrowIfNull("bridgeSerialNumberProvider");
        }

        public event EventHandler<EventArgs> LicenseChanged;

        /// <summary>
        /// Licences can be configured once the terminal's hardware id is known (bridge serial number).
        /// </summary>
        public bool AreLicensesConfigurable
        {
            get { return GetHardwareId() != null; }
        }

        public bool IsLicensed(LicenseInfoRecord licenseInfo)
        {
            licenseInfo.ThrowIfNull("licenseInfo");

            var code = _licenseSettings.GetShortActivationCode(GetSettingsSuffix(licenseInfo));
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            var hardwareId = GetHardwareId();
            if (hardwareId == null)
            {
                return false;
            }

            var decoder = _lriFactory.CreateSacDecoder(code);
            return IsCodeFor(decoder, licenseInfo, hardwareId) && !IsExpired(decoder);
        }

        public void AddConfigurableLicenseInfo(LicenseInfoRecord licenseInfo)
        {
            licenseInfo.ThrowIfNull("licenseInfo");
            lock (_lock)
            {
                _configurableLicenseInfos.Add(licenseInfo);
            }
        }

        public void RemoveConfigurableLicenseInfo(LicenseInfoRecord licenseInfo)
        {
            licenseInfo.ThrowIfNull("licenseInfo");
            lock (_lock)
            {
                _configurableLicenseInfos.Remove(licenseInfo);
            }
        }

        /// <summary>
        /// Returns the LRI for the record, or an empty string while the hardware id is unknown.
        /// </summary>
        public string GetLicenseRegistrationInformation(LicenseInfoRecord licenseInfo)
        {
            licenseInfo.ThrowIfNull("licenseInfo");

            var hardwareId = GetHardwareId();
            if (hardwareId == null)
            {
                return string.Empty;
            }

            var generator = _lriFactory.CreateLriGenerator();
            generator.SetProductId(licenseInfo.TenantId);
            generator.SetProductEdition(licenseInfo.SoftwareOption);
            generator.SetProductVersion(licenseInfo.Version);
            generator.SetProductLevel(licenseInfo.Level);
            generator.SetHardwareId(hardwareId);
            return generator.GenerateLri();
        }

        /// <summary>
        /// Stores the code when it is valid for this terminal and not expired; returns false otherwise.
        /// </summary>
        public bool ActivateLicense(string shortActivationCode)
        {
            if (string.IsNullOrEmpty(shortActivationCode))
            {
                return false;
            }

            var hardwareId = GetHardwareId();
            if (hardwareId == null)
            {
                Log.Warn("Licence activation refused: the hardware id (bridge serial number) is unknown.");
                return false;
            }

            var decoder = _lriFactory.CreateSacDecoder(shortActivationCode);
            if (!decoder.IsValid || !string.Equals(decoder.HardwareId, hardwareId, StringComparison.Ordinal) || IsExpired(decoder))
            {
                Log.Info("Licence activation refused: the short activation code is not valid for this terminal.");
                return false;
            }

            // The code is stored under its product; the check compares version and level later.
            var activated = new LicenseInfoRecord(decoder.ProductId, decoder.ProductEdition, decoder.ProductVersion, decoder.ProductLevel);
            _licenseSettings.SetShortActivationCode(GetSettingsSuffix(activated), shortActivationCode);
            Log.InfoFormat(CultureInfo.InvariantCulture, "Licence activated for product {0}.", activated);

            bool isConfigured;
            lock (_lock)
            {
                isConfigured = _configurableLicenseInfos.Any(r => r.TenantId == activated.TenantId && r.SoftwareOption == activated.SoftwareOption);
            }

            if (isConfigured)
            {
                var handler = LicenseChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            return true;
        }

        public string GetShortActivationCode(LicenseInfoRecord licenseInfo)
        {
            licenseInfo.ThrowIfNull("licenseInfo");
            return _licenseSettings.GetShortActivationCode(GetSettingsSuffix(licenseInfo)) ?? string.Empty;
        }

        /// <summary>
        /// The 4-character base-32 hardware id of this terminal, or null while the bridge serial
        /// number is unknown.
        /// </summary>
        internal string GetHardwareId()
        {
            var serialNumber = _bridgeSerialNumberProvider();
            if (string.IsNullOrWhiteSpace(serialNumber))
            {
                return null;
            }

            return ToHardwareId(serialNumber);
        }

        internal static string ToHardwareId(string serialNumber)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (var b in Encoding.UTF8.GetBytes(serialNumber.Trim().ToUpperInvariant()))
                {
                    hash ^= b;
                    hash *= 16777619;
                }

                var value = (int)(hash & ((1u << HardwareIdBits) - 1));
                return VendorLri.Base32Encoding.ConvertBitArrayToBase32(VendorLri.BitArrayUtility.IntToBitArray(value, HardwareIdBits));
            }
        }

        private static bool IsCodeFor(ISacDecoder decoder, LicenseInfoRecord licenseInfo, string hardwareId)
        {
            return decoder.IsValid
                   && decoder.ProductId == licenseInfo.TenantId
                   && decoder.ProductEdition == licenseInfo.SoftwareOption
                   && decoder.ProductVersion >= licenseInfo.Version
                   && decoder.ProductLevel >= licenseInfo.Level
                   && string.Equals(decoder.HardwareId, hardwareId, StringComparison.Ordinal);
        }

        private static bool IsExpired(ISacDecoder decoder)
        {
            var validity = decoder as ISacValidity;
            return validity != null && validity.ValidUntil < DateTime.Now;
        }

        private static string GetSettingsSuffix(LicenseInfoRecord licenseInfo)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", licenseInfo.TenantId, licenseInfo.SoftwareOption);
        }
    }
}
