using System;

namespace PRIRONOR.DaVinci.BusinessLogic.License
{
    /// <summary>
    /// Identifies a licensed software option: tenant, option, version and level. Two records with
    /// the same four values are equal.
    /// </summary>
    public sealed class LicenseInfoRecord : IEquatable<LicenseInfoRecord>
    {
        public LicenseInfoRecord(int tenantId, int softwareOption, int version, int level)
        {
            TenantId = tenantId;
            SoftwareOption = softwareOption;
            Version = version;
            Level = level;
        }

        public int TenantId { get; private set; }

        public int SoftwareOption { get; private set; }

        public int Version { get; private set; }

        public int Level { get; private set; }

        public bool Equals(LicenseInfoRecord other)
        {
            return other != null && TenantId == other.TenantId && SoftwareOption == other.SoftwareOption
                   && Version == other.Version && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LicenseInfoRecord);
        }

        public override int GetHashCode()
        {
            return ((TenantId * 397 ^ SoftwareOption) * 397 ^ Version) * 397 ^ Level;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}", TenantId, SoftwareOption, Version, Level);
        }
    }
}
