/*
 * Keeps mock settings as child elements of a MockSettings root in MockSettings.xml in the
 * application directory. The document is loaded lazily on the first get or set. When the file is
 * missing, an empty in-memory document takes its place. Reads return the default without storing
 * it. Every write updates or appends the element and saves the whole document back to the file.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public class MockSettingsProvider : BaseConfiguration
    {
        XDocument _settings;
        string _settingsFile;

        static IFileSystem FileSystem
        {
            // Resolved from the service locator on each access rather than cached.
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        public override void ReadConfiguration()
        {
            _settingsFile = Path.Combine(FileSystem.Catalog.ApplicationDirectory, "MockSettings.xml");
            if (FileSystem.File.Exists(_settingsFile))
            {
                // Because DTDs are prohibited, a file that contains a DTD makes the load throw
                // instead of being processed.
                var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(_settingsFile, readerSettings))
                {
                    _settings = XDocument.Load(reader);
                }
            }
            else
            {
                // Nothing is written to disk here; the file first appears on the first
                // SetProperty.
                _settings = new XDocument(
                    new XDeclaration("1.0", "UTF-8", "yes"),
                    new XElement("MockSettings"));
                
            }
        }

        public override string GetProperty(string propertyName, string defaultValue)
        {
            if (_settings == null)
            {
                ReadConfiguration();
            }

            // Only the first child element with that name is used, and its Value is its
            // concatenated text content.
            var element = _settings.Root.Element(propertyName);

            if (element != null)
            {
                return element.Value;
            }

            return defaultValue;
        }

        public override void SetProperty(string propertyName, string value)
        {
            if (_settings == null)
            {
                ReadConfiguration();
            }

            var element = _settings.Root.Element(propertyName);
            if (element != null)
            {
                element.Value = value;
            }
            else
            {
                element = new XElement(propertyName) { Value = value };
                _settings.Root.Add(element);
            }

            // The whole document is saved after every set, so n property writes cause n full file
            // saves.
            XDocumentHelper.Save(_settings, _settingsFile);
        }
    }
}
