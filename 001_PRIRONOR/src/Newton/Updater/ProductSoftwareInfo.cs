/*
 * Builds a snapshot of the product's installed software: product identity, versions of the
 * terminal application, operating system and bootloader, optional components, device software
 * packages and the versions each peripheral supports. CreateFromInstallation starts from the info
 * XML in the info directory when it exists. It then overwrites the application, bootloader and OS
 * versions with live values read from the application file's version resource and from
 * operating-system services. CreateFromFile and CreateFromXml only parse a document, and both go
 * through CreateProductSoftwareInfo. The parsing helpers use "Unknown" for a missing element and
 * "UnknownAttribute" for a missing or empty attribute.
 */
namespace PRIRONOR.Newton.Updater
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Properties have private setters, so values are only assigned by the static factories below.
    /// </summary>
    public class ProductSoftwareInfo : IProductSoftwareInfo
    {
        /// <summary>
        /// Fallback used wherever a four-part version cannot be determined.
        /// </summary>
        private const string DefaultVersion = "0.0.0.0";

        public const string FileName = "ProductSoftwareInfo.xml";

        /// <summary>
        /// Only DeviceSoftware is preset here. OptionalComponents and Peripherals stay null until a
        /// factory assigns them, and the no-file path of CreateFromInstallation never assigns
        /// Peripherals.
        /// </summary>
        private ProductSoftwareInfo()
        {
            this.DeviceSoftware = new List<DeviceSoftwareInfo>();
        }

        public string Name { get; private set; }

        public string Id { get; private set; }

        public string Version { get; private set; }

        public string TerminalApplicationVersion { get; private set; }

        public string TerminalOperatingSystemVersion { get; private set; }

        public string TerminalBootloaderVersion { get; private set; }

        public string TerminalBootloaderConfigurationVersion { get; private set; }

        public IList<string> OptionalComponents { get; private set; }

        public IList<DeviceSoftwareInfo> DeviceSoftware { get; private set; }

        public IList<PeripheralDevice> Peripherals { get; private set; }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Avoid crash if current OS is too old to provide information")]
        public static ProductSoftwareInfo CreateFromInstallation()
        {
            var fileName = Path.Combine(FirmwareUpdateConstants.InfoDirectory, FileName);
            ProductSoftwareInfo softwareInfo;
            if (File.Exists(fileName))
            {
                softwareInfo = CreateFromFile(fileName);
            }
            else
            {
                // Placeholder identity when no info file is installed. The application, OS and
                // bootloader versions are left for the steps below to fill.
                softwareInfo = new ProductSoftwareInfo
                                   {
                                       Name = "Unknown", 
                                       Id = "Unknown", 
                                       Version = DefaultVersion, 
                                       TerminalBootloaderConfigurationVersion = DefaultVersion, 
                                       OptionalComponents = new List<string>()
                                   };
            }

            if (File.Exists(FirmwareUpdateConstants.TerminalApplication))
            {
                var fileVersion = FileVersionInfo.GetVersionInfo(FirmwareUpdateConstants.TerminalApplication);
                softwareInfo.TerminalApplicationVersion = StringHelper.Format(
                    "{0}.{1}.{2}.{3}", 
                    fileVersion.FileMajorPart, 
                    fileVersion.FileMinorPart, 
                    fileVersion.FileBuildPart, 
                    fileVersion.FilePrivatePart);
            }
            else
            {
                softwareInfo.TerminalApplicationVersion = DefaultVersion;
            }

            // Any exception from the service locator or the services sends both bootloader and OS
            // versions to defaults. This includes a failure while reading optional components
            // after the versions were already set. OptionalComponents then keeps whatever it held
            // before, either the XML list or the empty placeholder list.
            try
            {
                var deviceInfoService = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
                var version = deviceInfoService.EBootVersion;
                softwareInfo.TerminalBootloaderVersion = version.Major + "." + version.Minor + "." + version.Build;
                softwareInfo.TerminalOperatingSystemVersion = deviceInfoService.OSImageVersion.ToString();
                var optionalComponentsInstallerService =
                    OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
                softwareInfo.OptionalComponents = optionalComponentsInstallerService.InstalledOptionalComponents.ToList();
            }
            catch (Exception)
            {                
                softwareInfo.TerminalBootloaderVersion = "0.0.0";
                softwareInfo.TerminalOperatingSystemVersion = DefaultVersion;
            }

            // Rebuilds the device-software list from the info file with paths rooted at the device
            // software directory. Without the file the list is empty.
            if (File.Exists(fileName))
            {
                var xDocument = XDocument.Load(fileName);
                softwareInfo.DeviceSoftware = ReadDeviceSoftwareInfos(xDocument, BaseDirectories.DeviceSoftwareDirectory);
            }
            else
            {
                softwareInfo.DeviceSoftware = new List<DeviceSoftwareInfo>();
            }

            return softwareInfo;
        }

        /// <summary>
        /// Same as the public overload, with the device software directory from BaseDirectories.
        /// </summary>
        internal static ProductSoftwareInfo CreateFromFile(string infoFileName)
        {
            return CreateFromFile(infoFileName, BaseDirectories.DeviceSoftwareDirectory);
        }

        /// <summary>
        /// A missing file gives null rather than an exception. A file that exists but is not
        /// well-formed XML still throws from XDocument.Load.
        /// </summary>
        public static ProductSoftwareInfo CreateFromFile(string infoFileName, string deviceSoftwareDirectory)
        {
            if (!File.Exists(infoFileName))
            {
                return null;
            }

            var xDocument = XDocument.Load(infoFileName);
            return CreateProductSoftwareInfo(xDocument, deviceSoftwareDirectory);
        }

        public static ProductSoftwareInfo CreateFromXml(string infoXml)
        {
            return CreateFromXml(infoXml, BaseDirectories.DeviceSoftwareDirectory);
        }

        /// <summary>
        /// Null or empty input gives null. Text that is not well-formed XML throws from
        /// XDocument.Parse.
        /// </summary>
        public static ProductSoftwareInfo CreateFromXml(string infoXml, string deviceSoftwareDirectory)
        {
            if (string.IsNullOrEmpty(infoXml))
            {
                return null;
            }

            var xDocument = XDocument.Parse(infoXml);
            return CreateProductSoftwareInfo(xDocument, deviceSoftwareDirectory);
        }

        /// <summary>
        /// Each scalar field comes from the first element with that name anywhere in the document,
        /// so the element's nesting depth does not matter.
        /// </summary>
        private static ProductSoftwareInfo CreateProductSoftwareInfo(
            XDocument xDocument,
            string deviceSoftwareDirectory)
        {
            var softwareInfo = new ProductSoftwareInfo();
            softwareInfo.Name = ReadAttribute(xDocument, "ProductSoftwareInfo", "Name");
            softwareInfo.Id = ReadAttribute(xDocument, "ProductSoftwareInfo", "Id");
            softwareInfo.Version = ReadAttribute(xDocument, "ProductSoftwareInfo", "Version");
            softwareInfo.TerminalApplicationVersion = ReadAttribute(xDocument, "TerminalApplication", "Version");
            softwareInfo.TerminalOperatingSystemVersion =
                ReadAttribute(xDocument, "TerminalOperatingSystem", "Version");
            softwareInfo.TerminalBootloaderVersion = ReadAttribute(xDocument, "TerminalBootloader", "Version");
            softwareInfo.TerminalBootloaderConfigurationVersion =
                ReadAttribute(xDocument, "TerminalBootloaderConfiguration", "Version");
            softwareInfo.OptionalComponents = new List<string>();
            // OptionalComponents keeps the document order of the OptionalComponent elements, and
            // duplicates are kept as separate entries.
            var optionalComponentElements = xDocument.Descendants("OptionalComponent").ToList();
            foreach (var optionalComponentName in optionalComponentElements.Select(
                optionalComponent => optionalComponent.Attribute("Name")))
            {
                softwareInfo.OptionalComponents.Add(optionalComponentName.Value);
            }

            softwareInfo.DeviceSoftware = ReadDeviceSoftwareInfos(xDocument, deviceSoftwareDirectory);
            softwareInfo.Peripherals = ReadPeripherals(xDocument);

            return softwareInfo;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static List<DeviceSoftwareInfo> ReadDeviceSoftwareInfos(
            XContainer xDocument,
            string deviceSoftwareDirectory)
        {
            // Each DeviceSoftwareInfo element must carry all six attributes. FilePath is combined
            // with deviceSoftwareDirectory, so a relative "pkg.bin" lands inside that directory.
            var deviceSoftwareInfos = new List<DeviceSoftwareInfo>();
            var deviceSoftwareElements = xDocument.Descendants("DeviceSoftwareInfo").ToList();
            // The handler surrounds the whole loop, not each element. The first element missing an
            // attribute ends reading, and earlier entries are kept. With three elements where the
            // second lacks Date, the result holds only the first.
            try
            {
                string name;
                string id;
                string version;
                string hardwareId;
                string date;
                string filePath;
                foreach (var deviceSoftwareElement in deviceSoftwareElements)
                {
                    name = deviceSoftwareElement.Attribute("Name").Value;
                    id = deviceSoftwareElement.Attribute("Id").Value;
                    version = deviceSoftwareElement.Attribute("Version").Value;
                    hardwareId = deviceSoftwareElement.Attribute("HardwareId").Value;
                    date = deviceSoftwareElement.Attribute("Date").Value;
                    filePath = Path.Combine(
                        deviceSoftwareDirectory,
                        deviceSoftwareElement.Attribute("FilePath").Value);
                    deviceSoftwareInfos.Add(new DeviceSoftwareInfo(name, id, version, hardwareId, date, filePath));
                }
            }
            catch (Exception)
            {
            }

            return deviceSoftwareInfos;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static List<PeripheralDevice> ReadPeripherals(XContainer xDocument)
        {
            // Every SupportedVersion under a Peripheral is parsed with the Version constructor,
            // which accepts two to four numeric parts.
            var peripherals = new List<PeripheralDevice>();
            var peripheralElements = xDocument.Descendants("Peripheral").ToList();
            // As with device software, a failure ends the whole loop. For example, a "1" version
            // string throws or a Peripheral has no Name. Peripherals completed before it are kept,
            // and the failing one is dropped.
            try
            {
                string name;
                Collection<Version> supportedVersions;
                foreach (var peripheralElement in peripheralElements)
                {
                    name = peripheralElement.Attribute("Name").Value;
                    supportedVersions = new Collection<Version>();
                    foreach (var supportedVersionElement in peripheralElement.Descendants("SupportedVersion"))
                    {
                        supportedVersions.Add(
                            new Version(supportedVersionElement.Attribute("Version").Value));
                    }

                    peripherals.Add(new PeripheralDevice(name, supportedVersions));
                }
            }
            catch (Exception)
            {
            }

            return peripherals;
        }

        private static string ReadAttribute(XContainer xDocument, string elementName, string attributeName)
        {
            // Takes the first match in document order and ignores any later elements of the same
            // name.
            var supportedVersionElement = xDocument.Descendants(elementName).FirstOrDefault();
            if (supportedVersionElement == null)
            {
                return "Unknown";
            }

            var attribute = supportedVersionElement.Attribute(attributeName);
            // An empty attribute value is treated the same as a missing attribute. Both give
            // "UnknownAttribute", which keeps them apart from a missing element.
            if ((attribute == null) || string.IsNullOrEmpty(attribute.Value))
            {
                return "UnknownAttribute";
            }

            return attribute.Value;
        }
    }
}
