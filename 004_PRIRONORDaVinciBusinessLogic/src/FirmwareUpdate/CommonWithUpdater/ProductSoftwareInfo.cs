using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
    /// <summary>
    /// Contains the descriptive information of the product software.
    /// </summary>
    public class ProductSoftwareInfo : IProductSoftwareInfo
    {
        /// <summary>
        /// The undefined bootloader version in case current version is not provided.
        /// </summary>
        private const string UndefinedBootloaderVersion = "0.0.0";

        /// <summary>
        /// The undefined operating system version in case current version is not provided.
        /// </summary>
        private const string UndefinedOperatingSystemVersion = "0.0.0.0";

        /// <summary>
        /// Product software information file name.
        /// </summary>
        public const string FileName = "ProductSoftwareInfo.xml";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSoftwareInfo"/> class.
        /// </summary>
        private ProductSoftwareInfo()
        {
            DeviceSoftware = new List<DeviceSoftwareInfo>();
        }

        /// <summary>
        /// Gets the name of the product software.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the id of the product software.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the version of the product software. This version does not include the version of the optional components.
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets the version of the terminal application that is part of the product software.
        /// </summary>
        public string TerminalApplicationVersion { get; private set; }

        /// <summary>
        /// Gets the version of the terminal operating system that is part of the product software.
        /// </summary>
        public string TerminalOperatingSystemVersion { get; private set; }

        /// <summary>
        /// Gets the version of the terminal bootloader that is part of the product software.
        /// </summary>
        public string TerminalBootloaderVersion { get; private set; }

        /// <summary>
        /// Gets the version of the terminal bootloader configuration that is part of the product software.
        /// </summary>
        /// <remarks>
        /// Only a complete product software package may contain boot images.
        /// </remarks>
        public string TerminalBootloaderConfigurationVersion { get; private set; }

        /// <summary>
        /// Gets the list of optional components in the product software.<br/>
        /// Names of the optional items are listed.<br/>
        /// <example>
        /// <code source="..\..\..\ProductSoftware.Tests\TestFiles\UpdateFzd2170\ProductSoftwareInfo.xml" language="xml" />
        /// </example>
        /// </summary>
        public IList<string> OptionalComponents { get; private set; }

        /// <summary>
        /// Gets the device files information.<br/>
        /// For the content with support for optional components, this list contains the information about all files for the base product software.
        /// For the content without support for optional components, this list contains information about all files of the product.
        /// </summary>
        public IList<DeviceSoftwareInfo> DeviceSoftware { get; private set; }

        /// <summary>
        /// Gets the peripheral devices information.<br/>
        /// For the content with support for optional components, this list contains the information about all files for the base product software.
        /// For the content without support for optional components, this list contains information about all files of the product.
        /// </summary>
        public IList<PeripheralDevice> Peripherals { get; private set; }

        private static IFileSystem FileSystem
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IFileSystem>();
            }
        }

        /// <summary>
        /// Creates product software information from the currently installed terminal software.
        /// </summary>
        /// <returns>Product software info object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Avoid crash if current OS is too old to provide information")]
        public static ProductSoftwareInfo CreateFromInstallation()
        {
            string infoFileName = FileSystem.Catalog.ProductSoftwareInfoXmlPath;
            ProductSoftwareInfo result;
            if (FileSystem.File.Exists(infoFileName))
            {
                // CreateFromFile returns null only when the file is missing, and the File.Exists
                // check just above rules that out here.
                result = CreateFromFile(infoFileName);
            }
            else
            {
                result = new ProductSoftwareInfo
                {
                    Name = "Unknown",
                    Id = "Unknown",
                    Version = UndefinedOperatingSystemVersion,
                    TerminalBootloaderConfigurationVersion = UndefinedOperatingSystemVersion,
                    OptionalComponents = new List<string>()
                };
            }

            if (FileSystem.File.Exists(FileSystem.Catalog.TerminalApplicationExecutableFilePath))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(FileSystem.Catalog.TerminalApplicationExecutableFilePath);
                // The version is built from the four file-version parts of the executable, for
                // example 2.5.0.17.
                result.TerminalApplicationVersion = StringHelper.Format("{0}.{1}.{2}.{3}", versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
            }
            else
            {
                result.TerminalApplicationVersion = UndefinedOperatingSystemVersion;
            }

            try
            {
                IDeviceInfoService deviceInfo = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
                Version bootloaderVersion = deviceInfo.EBootVersion;
                result.TerminalBootloaderVersion = bootloaderVersion.Major + "." + bootloaderVersion.Minor + "." + bootloaderVersion.Build;
                result.TerminalOperatingSystemVersion = deviceInfo.OSImageVersion.ToString();

                IOptionalComponentsInstallerService optionalComponentsInstaller = OperatingSystemServicesLocator.Current.GetInstance<IOptionalComponentsInstallerService>();
                // If this call throws, OptionalComponents keeps the value set earlier, from the
                // info file or the empty placeholder list.
                result.OptionalComponents = optionalComponentsInstaller.InstalledOptionalComponents.ToList();
            }
            catch (Exception)
            {
                // Any failure while querying the operating system services falls back to the
                // undefined versions instead of failing the whole method.
                result.TerminalBootloaderVersion = UndefinedBootloaderVersion;
                result.TerminalOperatingSystemVersion = UndefinedOperatingSystemVersion;
            }

            // The device software list is built from the same info file, with paths resolved
            // against the installed device software directory. When there is no file, it stays
            // empty.
            if (FileSystem.File.Exists(infoFileName))
            {
                XDocument xDocument = XDocument.Load(infoFileName);
                result.DeviceSoftware = ReadDeviceSoftwareInfos(xDocument, FileSystem.Catalog.DeviceSoftwareDirectory);
            }
            else
            {
                result.DeviceSoftware = new List<DeviceSoftwareInfo>();
            }

            return result;
        }

        /// <summary>
        /// Creates product software information from the specified file.
        /// </summary>
        /// <param name="infoFileName">The product software information file name (path).</param>
        /// <returns>Product software info object.</returns>
        internal static ProductSoftwareInfo CreateFromFile(string infoFileName)
        {
            return CreateFromFile(infoFileName, FileSystem.Catalog.DeviceSoftwareDirectory);
        }
        
        /// <summary>
        /// Creates product software information from the specified file.
        /// </summary>
        /// <param name="infoFileName">The product software information file name (path).</param>
        /// <param name="deviceSoftwareDirectory">The product software directory.</param>
        /// <returns>
        /// Product software info object.
        /// </returns>
        public static ProductSoftwareInfo CreateFromFile(string infoFileName, string deviceSoftwareDirectory)
        {
            if (!FileSystem.File.Exists(infoFileName))
            {
                //// File not found
                return null;
            }

            XDocument infoDocument = XDocument.Load(infoFileName);
            return CreateProductSoftwareInfo(infoDocument, deviceSoftwareDirectory);
        }

        /// <summary>
        /// Creates product software information from the specified XML content.
        /// </summary>
        /// <param name="infoXml">The product software information file content with XML format.</param>
        /// <returns>Product software info object.</returns>
        public static ProductSoftwareInfo CreateFromXml(string infoXml)
        {
            return CreateFromXml(infoXml, FileSystem.Catalog.DeviceSoftwareDirectory);
        }
        
        /// <summary>
        /// Creates product software information from the specified XML content.
        /// </summary>
        /// <param name="infoXml">The product software information file content with XML format.</param>
        /// <param name="deviceSoftwareDirectory">The product software directory.</param>
        /// <returns>
        /// Product software info object.
        /// </returns>
        public static ProductSoftwareInfo CreateFromXml(string infoXml, string deviceSoftwareDirectory)
        {
            if (string.IsNullOrEmpty(infoXml))
            {
                return null;
            }

            // Malformed XML makes XDocument.Parse throw; only a null or empty string returns null.
            XDocument xDocument = XDocument.Parse(infoXml);
            return CreateProductSoftwareInfo(xDocument, deviceSoftwareDirectory);
        }

        private static ProductSoftwareInfo CreateProductSoftwareInfo(XDocument xDocument, string deviceSoftwareDirectory)
        {
            var info = new ProductSoftwareInfo();
            info.Name = ReadAttribute(xDocument, "ProductSoftwareInfo", "Name");
            info.Id = ReadAttribute(xDocument, "ProductSoftwareInfo", "Id");
            info.Version = ReadAttribute(xDocument, "ProductSoftwareInfo", "Version");
            info.TerminalApplicationVersion = ReadAttribute(xDocument, "TerminalApplication", "Version");
            info.TerminalOperatingSystemVersion = ReadAttribute(xDocument, "TerminalOperatingSystem", "Version");
            info.TerminalBootloaderVersion = ReadAttribute(xDocument, "TerminalBootloader", "Version");
            info.TerminalBootloaderConfigurationVersion = ReadAttribute(xDocument, "TerminalBootloaderConfiguration", "Version");
            info.OptionalComponents = new List<string>();

            var xOptionalComponents = xDocument.Descendants("OptionalComponent").ToList();
            // An OptionalComponent element without a Name attribute yields null here and throws on
            // .Value. No partial-read guard covers this loop.
            foreach (var optionalComponent in xOptionalComponents.Select(optionalComponent => optionalComponent.Attribute("Name")))
            {
                info.OptionalComponents.Add(optionalComponent.Value);
            }

            info.DeviceSoftware = ReadDeviceSoftwareInfos(xDocument, deviceSoftwareDirectory);
            info.Peripherals = ReadPeripherals(xDocument);
            return info;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static List<DeviceSoftwareInfo> ReadDeviceSoftwareInfos(XContainer xDocument, string deviceSoftwareDirectory)
        {
            var deviceSoftware = new List<DeviceSoftwareInfo>();

            var xFiles = xDocument.Descendants("DeviceSoftwareInfo").ToList();
            try
            {
                foreach (var xFile in xFiles)
                {
                    string name = xFile.Attribute("Name").Value;
                    string id = xFile.Attribute("Id").Value;
                    string version = xFile.Attribute("Version").Value;
                    string hardwareId = xFile.Attribute("HardwareId").Value;
                    string date = xFile.Attribute("Date").Value;
                    // FilePath in the XML is relative to deviceSoftwareDirectory and is combined
                    // with it here.
                    string filePath = Path.Combine(deviceSoftwareDirectory, xFile.Attribute("FilePath").Value);

                    deviceSoftware.Add(new DeviceSoftwareInfo(name, id, version, hardwareId, date, filePath));
                }
            }
            catch (Exception)
            {
                /// work with what you have read so far
            }

            return deviceSoftware;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static List<PeripheralDevice> ReadPeripherals(XContainer xDocument)
        {
            var peripherals = new List<PeripheralDevice>();
            
            var xPeripherals = xDocument.Descendants("Peripheral").ToList();
            try
            {
                foreach (var xPeripheral in xPeripherals)
                {
                    string attribute = xPeripheral.Attribute("Name").Value;

                    var versions = new Collection<Version>();
                    foreach (var xVersion in xPeripheral.Descendants("SupportedVersion"))
                    {
                        // Each SupportedVersion must parse as a Version. A bad value drops this
                        // peripheral and all that follow it.
                        versions.Add(new Version(xVersion.Attribute("Version").Value));
                    }

                    peripherals.Add(new PeripheralDevice(attribute, versions));
                }
            }
            catch (Exception)
            {
                /// work with what you have read so far
            }

            return peripherals;
        }

        private static string ReadAttribute(XContainer xDocument, string elementName, string attributeName)
        {
            // Only the first matching element anywhere in the document is used.
            var element = xDocument.Descendants(elementName).FirstOrDefault();
            if (element == null)
            {
                // A missing element and a missing or empty attribute give different markers,
                // "Unknown" and "UnknownAttribute", so the two cases can be told apart.
                return "Unknown";
            }

            var attribute = element.Attribute(attributeName);
            if (attribute == null || string.IsNullOrEmpty(attribute.Value))
            {
                return "UnknownAttribute";
            }

            return attribute.Value;
        }
    }
}
