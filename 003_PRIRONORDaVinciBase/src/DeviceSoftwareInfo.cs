/*
 * Holds identifying data for a piece of device software: name, id, version, hardware id and an
 * optional date and file path. Both constructors go through one initializer that checks the
 * required values and strips a leading "SN" from the id.
 */
using System;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
    public class DeviceSoftwareInfo
    {
        public DeviceSoftwareInfo(string name, string id, string version, string hardwareId, string date, string filePath)
        {
            Initialize(name, id, version, hardwareId, date, filePath);
        }

        /// <summary>
        /// Leaves Date and FilePath null, because only the first four values are required.
        /// </summary>
        public DeviceSoftwareInfo(string name, string id, string version, string hardwareId)
        {
            Initialize(name, id, version, hardwareId, null, null);
        }

        /// <summary>
        /// Throws if any of the four required strings is null or empty. Date and filePath are
        /// stored as given, even if null.
        /// </summary>
        private void Initialize(string name, string id, string version, string hardwareId, string date, string filePath)
        {
            ParameterHelper.ThrowIfNullOrEmpty(name, "name");
            ParameterHelper.ThrowIfNullOrEmpty(id, "id");
            ParameterHelper.ThrowIfNullOrEmpty(version, "version");
            ParameterHelper.ThrowIfNullOrEmpty(hardwareId, "hardwareId");

            Name = name;
            Id = id;
            Version = version;
            HardwareId = hardwareId;
            Date = date;
            FilePath = filePath;

            // Remove "SN" from the id if present
            if (Id.StartsWith("SN", StringComparison.OrdinalIgnoreCase))
            {
                // The check ignores case, so both "SN123" and "sn123" become "123". An id of just
                // "SN" passes validation and ends up as an empty string.
                Id = Id.Remove(0, 2);
            }
        }

        public string Name { get; private set; }
        public string Id { get; private set; }
        public string Version { get; private set; }
        public string HardwareId { get; private set; }
        public string Date { get; private set; }
        public string FilePath { get; private set; }

        /// <summary>
        /// Only the four required fields are printed. Date and FilePath do not appear.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Name: {0}, Id: {1}, Version: {2}, HardwareId: {3}",
                Name, Id, Version, HardwareId);
        }
    }
}
