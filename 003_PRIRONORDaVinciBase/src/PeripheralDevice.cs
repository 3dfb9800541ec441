/*
 * Describes a peripheral device by its name and the list of versions it supports. The constructor
 * checks the name and keeps its own copy of the versions.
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
        public PeripheralDevice(string name, IList<Version> versions)
        {
            Initialize(name, versions);
        }

        /// <summary>
        /// Throws if name is null or empty. A null versions list makes ToList throw an
        /// ArgumentNullException.
        /// </summary>
        private void Initialize(string name, IList<Version> version)
        {
            ParameterHelper.ThrowIfNullOrEmpty(name, "name");

            Name = name;
            // ToList makes a new list, so later changes to the caller's list do not affect this
            // device.
            SupportedVersions = version.ToList();
        }

        public string Name { get; private set; }
        public IList<Version> SupportedVersions { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Name: {0}, Version: {1}",
                Name, SupportedVersions);
        }
    }
}
