/*
 * Describes a peripheral by its name and the list of versions it supports, both fixed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
  public class PeripheralDevice
  {
    public PeripheralDevice (string name, IList<Version> versions)
    {
      Initialize(name, versions);
    }

    private void Initialize (string name, IList<Version> version)
    {
      ParameterHelper.ThrowIfNullOrEmpty(name, "name");

      Name = name;
      // ToList copies the caller's list, so later changes to that list do not reach
      // SupportedVersions.
      SupportedVersions = version.ToList();
    }

    public string Name { get; private set; }

    public IList<Version> SupportedVersions { get; private set; }

    public override string ToString ()
    {
      return string.Format(CultureInfo.InvariantCulture, "Name: {0}, Version: {1}", Name, SupportedVersions);
    }
  }
}
