/*
 * Holds the identity of one piece of device software, made of a name, id, version and hardware id
 * plus an optional date and file path, as values set once and read-only afterwards. Both
 * constructors go through Initialize, so validation and id cleanup are the same whichever one is
 * used.
 */
using System;
using System.Globalization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
  public class DeviceSoftwareInfo
  {
    public DeviceSoftwareInfo (string name, string id, string version, string hardwareId, string date, string filePath)
    {
      Initialize(name, id, version, hardwareId, date, filePath);
    }

    public DeviceSoftwareInfo (string name, string id, string version, string hardwareId)
    {
      // With this constructor Date and FilePath stay null; only the four required strings are
      // validated.
      Initialize(name, id, version, hardwareId, null, null);
    }

    private void Initialize (string name, string id, string version, string hardwareId, string date, string filePath)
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

      // A leading "SN" in any letter case is cut off once, after validation. For example,
      // "SN12345" and "sn12345" both become "12345", and "SNSN1" becomes "SN1".
      if (Id.StartsWith("SN", StringComparison.OrdinalIgnoreCase))
      {
        Id = Id.Remove(0, 2);
      }
    }

    public string Name { get; private set; }

    public string Id { get; private set; }
    
    public string Version { get; private set; }

    public string HardwareId { get; private set; }

    public string Date { get; private set; }

    public string FilePath { get; private set; }

    public override string ToString ()
    {
      return string.Format(CultureInfo.InvariantCulture, "Name: {0}, Id: {1}, Version: {2}, HardwareId: {3}", Name, Id, Version, HardwareId);
    }
  }
}
