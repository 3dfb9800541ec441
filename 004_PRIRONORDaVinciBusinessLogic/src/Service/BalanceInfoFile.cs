using System.Reflection;
using System.Xml.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Writes the balance identification (BalanceInfo.xml) that the service archive carries beside
    /// SystemMessages.xml: the terminal's type data and, when a loadcell is registered, the bridge's.
    /// </summary>
    /// <remarks>
    /// Written from its only caller (ServiceOperationService.AddBalanceInfoToZipArchive);
    /// the original element set is unknown. It is built like <see cref="SystemMessagesFile"/>.
    /// </remarks>
    public class BalanceInfoFile
    {
        private XDocument _doc;

        /// <summary>
        /// Creates the file structure with the balance information and saves it as <paramref name="fileName"/>.
        /// </summary>
        /// <param name="fileName">Name of the file to write.</param>
        public static void Create(string fileName)
        {
            new BalanceInfoFile().GetInfo().Save(fileName);
        }

        private BalanceInfoFile GetInfo()
        {
            _doc = new XDocument(new XElement("BalanceInfo", GetTerminal(), GetBridge(), GetSoftware()))
                       {
                           Declaration = new XDeclaration("1.0", "UTF-8", "yes")
                       };
            return this;
        }

        private static XElement GetTerminal()
        {
            return new XElement(
                "Terminal",
                GetTextElement("ModelDesignation", TypeDataSettings.TerminalModelDesignation),
                GetTextElement("SerialNumber", TypeDataSettings.TerminalSerialNumber),
                GetTextElement("Tdnr", TypeDataSettings.TerminalTdnr),
                GetTextElement("MaterialNumber", TypeDataSettings.TerminalMaterialNumber),
                GetTextElement("Identification", TypeDataSettings.TerminalIdentification));
        }

        private static XElement GetBridge()
        {
            // Without a registered loadcell (e.g. no bridge connected) the element stays empty.
            ILoadcellSettings loadcellSettings;
            if (!ServiceLocator.Default.TryGetInstance(out loadcellSettings) || loadcellSettings == null)
            {
                return new XElement("Bridge");
            }

            return new XElement(
                "Bridge",
                GetTextElement("ModelDesignation", loadcellSettings.BalanceModelDesignation),
                GetTextElement("Type", loadcellSettings.BridgeType),
                GetTextElement("Subtype", loadcellSettings.BridgeSubtype),
                GetTextElement("SerialNumber", loadcellSettings.BridgeSerialNumber),
                GetTextElement("Tdnr", loadcellSettings.BridgeTdnr),
                GetTextElement("LoadcellId", loadcellSettings.LoadcellId));
        }

        private static XElement GetSoftware()
        {
            var assembly = Assembly.GetEntryAssembly() ?? typeof(BalanceInfoFile).Assembly;
            return new XElement("Software", GetTextElement("Version", assembly.GetName().Version?.ToString()));
        }

        private static XElement GetTextElement(string elementName, string text)
        {
            return text != null ? new XElement(elementName, new XText(text)) : new XElement(elementName);
        }

        private void Save(string fileName)
        {
            XDocumentHelper.Save(_doc, fileName);
        }
    }
}
