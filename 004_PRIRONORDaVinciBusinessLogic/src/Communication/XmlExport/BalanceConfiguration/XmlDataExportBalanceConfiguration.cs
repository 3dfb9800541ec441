/*
 * Writes the balance configuration to an XML file. BuildExportFileName gives a dated folder plus a
 * file name made from the bridge serial number and the timestamp. SaveToFile takes any full file
 * name, creates its folder when needed, asks BalanceConfigurationExport for the group tree and
 * writes it under a BalanceConfiguration root. Serialize walks that tree depth first, turning each
 * group into a Group element and each item into an Item element. Every element carries only those
 * Key, Label and Value attributes that are not null.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Xml.Linq;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// Xml method to export balance configuration.
    /// </summary>
    public static class XmlDataExportBalanceConfiguration
    {
        #region Constants

        /// <summary>
        /// Both schema URIs are written only as the xmlns:xsd and xmlns:xsi declarations on the
        /// root; no element or attribute is placed in them.
        /// </summary>
        private const string XmlSchema = "http://www.w3.org/2001/XMLSchema";
        private const string XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";
        /// <summary>
        /// Where one of these names is also a type, as with Group, the code writes
        /// XmlDataExportBalanceConfiguration.Group to mean the string.
        /// </summary>
        private const string BalanceConfiguration = "BalanceConfiguration";
        private const string Group = "Group";
        private const string Item = "Item";
        private const string Key = "Key";
        private const string Label = "Label";
        private const string Value = "Value";

        #endregion

        #region Interface 

        /// <summary>
        /// Constructs the export file name.
        /// </summary>
        /// <param name="path">The export path.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>The export file name.</returns>
        public static string BuildExportFileName(string path, DateTime timestamp)
        {
            // Folder and file share the timestamp: the path becomes path, then a yyyy_MM_dd
            // folder, then {serial}_BalanceConfiguration_yyyy-MM-ddTHHmmss.xml after
            // CleanFileName.
            return Path.Combine(
                Path.Combine(path, timestamp.ToString("yyyy_MM_dd", CultureInfo.InvariantCulture)),
                BuildFileName(XmlDataExportBalanceConfiguration.BalanceConfiguration, timestamp));
        }

        #endregion

        #region Implementation
        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        /// <summary>
        /// Saves the BalanceConfiguration file to the given file path.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public static void SaveToFile(string fileName)
        {
            ParameterHelper.ThrowIfNull(fileName, "fileName");

            var directoryName = Path.GetDirectoryName(fileName);
            // A bare file name has an empty directory part, so nothing is created and the relative
            // name is resolved against the current directory.
            if (!string.IsNullOrEmpty(directoryName) && !FileSystem.Directory.Exists(directoryName))
            {
                // GetFullPath makes a relative directory absolute before it is created.
                DirectoryHelper.CreateDirectory(Path.GetFullPath(directoryName));
            }

            // The group tree is rebuilt from BalanceConfigurationExport on every save and then
            // read back through Groups below.
            var balanceConfiguration = new BalanceConfiguration()
            {
                ActiveGroups = BalanceConfigurationExport.CreateGroups()
            };

            // Create the constant attribute of the file version.
            var xmlSchema = XNamespace.Get(XmlSchema);
            var xmlSchemaInstance = XNamespace.Get(XmlSchemaInstance);

            var balanceConfigurationXml = new XDocument();

                // The root element has no namespace, and the child elements are also created from
                // plain names, so every Group and Item element is unqualified.
                var balanceConfigurationXmlElement = new XElement(XmlDataExportBalanceConfiguration.BalanceConfiguration);
                balanceConfigurationXmlElement.Add(new XAttribute(XNamespace.Xmlns + "xsd", xmlSchema.NamespaceName));
                balanceConfigurationXmlElement.Add(new XAttribute(XNamespace.Xmlns + "xsi", xmlSchemaInstance.NamespaceName));
                balanceConfigurationXml.Add(balanceConfigurationXmlElement);

                foreach (var group in balanceConfiguration.Groups)
                {
                    Serialize(group, balanceConfigurationXmlElement);
                }

                XDocumentHelper.Save(balanceConfigurationXml, fileName);

        }

        /// <summary>
        /// Serializes the specified parent group.
        /// </summary>
        /// <param name="parentGroup">The parent group.</param>
        /// <param name="parentElement">The parent element.</param>
        private static void Serialize(Group parentGroup, XContainer parentElement)
        {
            // Each element is attached to its parent before its own children are added, so the
            // document mirrors the group tree depth first.
            var groupElement = CreateElement(XmlDataExportBalanceConfiguration.Group, parentGroup.Key, parentGroup.Label, parentGroup.Value);

            parentElement.Add(groupElement);

            // Null item or subgroup lists are skipped. Within one group, items are always written
            // before subgroups.
            if (parentGroup.Items != null)
            {
                foreach (var item in parentGroup.Items)
                {
                    groupElement.Add(CreateElement(XmlDataExportBalanceConfiguration.Item, item.Key, item.Label, item.Value));
                }
            }

            if (parentGroup.Groups != null)
            {
                foreach (var group in parentGroup.Groups)
                {
                    Serialize(group, groupElement);
                }
            }
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="key">The key.</param>
        /// <param name="label">The label.</param>
        /// <param name="value">The value.</param>
        /// <returns>The created XML element.</returns>
        private static XElement CreateElement(string name, string key, string label, string value)
        {
            var element = new XElement(name);

            // Attributes are added in the fixed order Key, Label, Value. A null value drops its
            // attribute, while an empty string still writes it.
            AddAttribute(element, Key, key);
            AddAttribute(element, Label, label);
            AddAttribute(element, Value, value);

            return element;
        }

        /// <summary>
        /// Adds the attribute.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        private static void AddAttribute(XContainer element, string name, string value)
        {
            if (value != null)
            {
                element.Add(new XAttribute(name, value));
            }
        }

        /// <summary>
        /// Constructs the export file name.
        /// </summary>
        /// <param name="fileContent">Content of the file.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>The export file name.</returns>
        private static string BuildFileName(string fileContent, DateTime timestamp)
        {
            // The invariant culture and fixed patterns keep the name independent of regional
            // settings. HHmmss is 24-hour and zero-padded, so 21:05:03 becomes 210503.
            var fileName = string.Format(
                CultureInfo.InvariantCulture,
                "{0}_{1}_{2}T{3}.xml",
                ServiceLocator.Default.GetInstance<ILoadcellSettings>().BridgeSerialNumber,
                fileContent,
                timestamp.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                timestamp.ToString("HHmmss", CultureInfo.InvariantCulture));

            // Unlike XmlProtocolBase.BuildFileName, no unique-name lookup is made, so two calls
            // within the same second yield the same name.
            return fileName.CleanFileName();
        }

        #endregion
    }
}
