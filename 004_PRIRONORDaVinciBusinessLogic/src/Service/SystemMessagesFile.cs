using System;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// <para>
    /// Provide access to the SystemMessage and to the Xml file which contains the system message info.
    /// (SystemMessage.xml).
    /// </para>
    /// </summary>
    public class SystemMessagesFile
    {
        /// <summary>
        /// XsDateFormat is not referenced by any member of this class.
        /// </summary>
        private const string XsDateFormat = "yyyy-MM-dd";

        /// <summary>
        /// The file document.
        /// </summary>
        private XDocument _doc;

        /// <summary>
        /// <para>
        /// Create and save a file structure containing the relevant information.
        /// </para>
        /// <para>
        /// Exceptions:
        /// </para>
        /// <para>
        /// <see cref="System.ArgumentException">
        /// Thrown when one or more arguments have unsupported or illegal values.
        /// </see>
        /// </para>
        /// </summary>
        /// <param name="fileName">Name of the export file.</param>
        public static void Create(string fileName)
        {
            // The instance exists only to hold the built document between GetInfo and Save; each
            // call builds a fresh snapshot of the current messages.
            var xmlFileCreator = new SystemMessagesFile().GetInfo();
            xmlFileCreator.Save(fileName);
        }

        /// <summary>
        /// Gets the system message info.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="SystemMessagesFile"/>.
        /// </returns>
        private SystemMessagesFile GetInfo()
        {
            // Each message becomes one child element, so an empty message list still yields a
            // valid file with an empty SystemMessages root.
            var doc = new XDocument(new XElement("SystemMessages", GetMessages()))
                          {
                              // The standalone flag is written as "yes" so the file carries no
                              // external DTD dependency.
                              Declaration = new XDeclaration("1.0", "UTF-8", "yes")
                          };
            _doc = doc;
            return this;
        }

        /// <summary>
        /// Gets the system messages.
        /// </summary>
        /// <returns>
        /// An array of XElements for a <see cref="XDocument">XDocument</see>, constructing a collection of
        /// <see cref="XElement">XElements</see>.
        /// </returns>
        private static object[] GetMessages()
        {
            var systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            // The messages are materialised with ToArray so the document captures one snapshot
            // even if the service list changes during the export.
            return systemMessageService.SystemMessages.Select(systemMessage => GetInfo(systemMessage)).ToArray();
        }

        /// <summary>
        /// Gets the system message.
        /// </summary>
        /// <param name="systemMessage">The system message.</param>
        /// <returns>
        /// An instance of <see cref="XElement">XElement</see>.
        /// </returns>
        private static object GetInfo(SystemMessage.SystemMessage systemMessage)
        {
            // The type name is the runtime class name, so renaming a SystemMessage subclass
            // changes the exported Type value.
            return new XElement(
                "SystemMessage",
                GetTextElement("Type", systemMessage.GetType().Name),
                GetTextElement("Severity", systemMessage.Severity.ToString()),
                GetTextElement("Description", systemMessage.Description));
        }

        /// <summary>
        /// Gets an <see cref="XElement"/> with the specified name and text.
        /// </summary>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="text">The text.</param>
        /// <returns>An instance of <see cref="XElement"/>.</returns>
        private static XElement GetTextElement(string elementName, string text)
        {
            // A null text yields an empty element rather than throwing, so every message always
            // has all three child elements.
            return text != null ? new XElement(elementName, new XText(text)) : new XElement(elementName);
        }

        /// <summary>
        /// Saves the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void Save(string fileName)
        {
            XDocumentHelper.Save(_doc, fileName);
        }
    }
}
