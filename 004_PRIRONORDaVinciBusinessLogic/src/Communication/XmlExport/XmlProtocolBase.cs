namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Abstract base class for all xml protocol types.
    /// </summary>
    public abstract class XmlProtocolBase
    {
        #region Constants
        /// <summary>
        /// Local time without offset or fractional seconds, for example 2024-03-05T14:25:30.
        /// </summary>
        private const string XsTimestampFormat = "yyyy-MM-ddTHH:mm:ss";
        private const string ResultsFolderName = "Results";
        #endregion

        #region Fields

        /// <summary>
        /// Shared by all protocol types for xsi:nil and the xsi prefix declaration.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "XNamespace is immutable")]
        public static readonly XNamespace XsiNamespace = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");

        private readonly string _rootElementName;
        private readonly DateTime _timestamp;
        private readonly Version _version;
        #endregion

        #region Properties

        /// <summary>
        /// Selects the V&lt;n&gt; suffix of the document namespace, so each protocol type can
        /// change its namespace version on its own.
        /// </summary>
        protected abstract int NamespaceVersion { get; }

        /// <summary>
        /// Gets the Synerex namespace for the document.
        /// </summary>
        public XNamespace SynerexNamespace
        {
            get
            {
                // For example NamespaceVersion 3 gives the namespace ending in V3; every element
                // from CreateElement is placed in it.
                return "http://www.scales.example/XMLSchema/ExcellenceWeighing/V" + NamespaceVersion;
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlProtocolBase"/> class.
        /// </summary>
        /// <param name="rootElementName">The local tag name for the document root.</param>
        /// <param name="version">Version of the document format.</param>
        /// <param name="timestamp">Tiemstamp of the export action.</param>
        protected XmlProtocolBase(
            string rootElementName,
            Version version,
            DateTime timestamp)
        {
            // An empty root name would make an invalid element, so it fails here rather than when
            // the document is built.
            rootElementName.ThrowIfNullOrEmpty("rootElementName");
            version.ThrowIfNull("version");

            _rootElementName = rootElementName;
            _version = version;
            _timestamp = timestamp;
        }

        #endregion

        #region Interface

        protected abstract void AddContent(XElement rootElement);

        /// <summary>
        /// Returns timestamps in xs:dateTime format. (https://www.w3.org/TR/xmlschema-2/#dateTime)
        /// </summary>
        protected static string GetTimestampString(DateTime timestamp)
        {
            return timestamp.ToString(XsTimestampFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Written as lowercase true or false, the form xs:boolean expects regardless of culture.
        /// </summary>
        protected static XText CreateBooleanText(bool flag)
        {
            return new XText(flag ? "true" : "false");
        }

        protected static XAttribute CreateBooleanAttribute(string attributeName, bool flag)
        {
            return new XAttribute(attributeName, flag ? "true" : "false");
        }

        /// <summary>
        /// Opens the stream that contains the XMLSchema data for the xml export xml schema file, if not on the device an empty stream is returned.
        /// </summary>
        /// <param name="resourceId">The id of the schema resource.</param>
        /// <returns>The file stream of the xml export xml schema file or an empty stream if the expected file does not exist.</returns>
        protected static Stream GetEmbeddedSchema(
            string resourceId)
        {
            ParameterHelper.ThrowIfNullOrEmpty(resourceId, "resourceId");

            var assembly = typeof(XmlProtocolBase).GetAssembly();

            var resourceName = string.Format(
                CultureInfo.InvariantCulture,
                "{0}.{1}",
                typeof(XmlProtocolBase).Namespace,
                resourceId);

            // Returns null when no resource has this name, because the name is the class namespace
            // plus the given id.
            return assembly.GetManifestResourceStream(resourceName);
        }

        /// <summary>
        /// Builds the xml export result folder path.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        /// <returns>The xml export result folder path.</returns>
        protected static string BuildResultsFolderPath(string rootPath)
        {
            var folderPath = Path.Combine(rootPath, ResultsFolderName);
            return folderPath;
        }

        /// <summary>
        /// Builds the xml export subfolder path for the <see cref="timestamp"/>.
        /// </summary>
        /// <param name="rootPath">The root path.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>The xml export subfolder path for the <see cref="timestamp"/>.</returns>
        protected static string BuildResultsSubfolderPath(string rootPath, DateTime timestamp)
        {
            var folderPath = Path.Combine(BuildResultsFolderPath(rootPath), timestamp.ToString("yyyy_MM_dd", CultureInfo.InvariantCulture));
            return folderPath;
        }

        /// <summary>
        /// Constructs the file name for a weighing and its export to xml.
        /// </summary>
        /// <param name="fileContent">The file content.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="fileService">The file service.</param>
        /// <returns>The file name.</returns>
        protected static string BuildFileName(string fileContent, DateTime timestamp, IFileService fileService)
        {
            var fileName = string.Format(
                CultureInfo.InvariantCulture,
                "{0}_{1}_{2}T{3}.xml",
                ServiceLocator.Default.GetInstance<ILoadcellSettings>().BridgeSerialNumber,
                fileContent,
                timestamp.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                timestamp.ToString("HHmmss", CultureInfo.InvariantCulture));

            // The cleaned name is passed to the file service so an export in the same second does
            // not reuse an existing name.
            return fileService.GetUniqueFileName(fileName.CleanFileName());
        }

        /// <summary>
        /// Constructs the xml export file name.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="fileService">The file service.</param>
        /// <returns>The export file name.</returns>
        public static string BuildExportFileName(string path, DateTime timestamp, IFileService fileService)
        {
            return Path.Combine(
                BuildResultsSubfolderPath(path, timestamp),
                BuildFileName("RESULTS", timestamp, fileService));
        }

        /// <summary>
        /// Creates the <see cref="XDocument"/> object for a weighing task.
        /// </summary>
        /// <returns><see cref="XDocument"/> object that can be written to file or serialized.</returns>
        public XDocument CreateDocument()
        {
            var schemaNamespace = XNamespace.Get("http://www.w3.org/2001/XMLSchema");

            // The encoding declared is UTF-8 and the format version is written with two parts, for
            // example 1.2.
            var output = new XDocument(
                new XDeclaration("1.0", "UTF-8", string.Empty),
                CreateElement(
                    _rootElementName,
                    new XAttribute("version", _version.ToString(2)),
                    new XAttribute("xmlns", SynerexNamespace.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsd", schemaNamespace.NamespaceName),
                    new XAttribute(XNamespace.Xmlns + "xsi", XsiNamespace.NamespaceName),
                    CreateHeaderElement()));

            // The header is already in place, so content that derived types add always follows it.
            AddContent(output.Root);

            return output;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        protected XElement CreateElement(string localName, params object[] content)
        {
            // Plain strings become text nodes; other content such as elements and attributes is
            // passed through unchanged.
            return new XElement(SynerexNamespace + localName, content.Select(x => x is string ? new XText((string)x) : x));
        }

        protected static XAttribute CreateNilAttribute()
        {
            // Marks an element as explicitly nil for schema validation instead of an empty value.
            return new XAttribute(XsiNamespace + "nil", true);
        }

        #endregion

        #region Implementation

        private XElement CreateHeaderElement()
        {
            var loggedUser = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
            // With no logged-in user or a null name, the User element is written with an empty
            // name instead of failing.
            var username = loggedUser != null ? loggedUser.Name ?? string.Empty : string.Empty;

            return CreateElement(
                    "Header",
                    CreateElement("Manufacturer", "EXAMPLE SCALES"),
                    CreateElement("User", LocalizationHelper.Translate(username)),
                    CreateElement("Timestamp", GetTimestampString(_timestamp)),
                    CreateBalanceElement());
        }

        private XElement CreateBalanceElement()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();

            return CreateElement(
                "Balance",
                CreateElement("BalanceType", loadcellSettings.BalanceModelDesignation),
                CreateElement("BalanceId", SystemSettings.Balance.BalanceId),
                CreateElement("TerminalSerialNumber", TypeDataSettings.TerminalSerialNumber),
                CreateElement("BridgeSerialNumber", loadcellSettings.BridgeSerialNumber),
                CreateElement("SoftwareVersion", productSoftwareInfo.Version));
        }

        #endregion
    }
}
