using System.Xml.Linq;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    /// <summary>
    /// Writes XML documents to files.
    /// </summary>
    public static class XDocumentHelper
    {
        /// <summary>
        /// Saves the document to the file, replacing a file that is there.
        /// </summary>
        public static void Save(XDocument document, string fileName)
        {
            document.Save(fileName);
        }
    }
}
