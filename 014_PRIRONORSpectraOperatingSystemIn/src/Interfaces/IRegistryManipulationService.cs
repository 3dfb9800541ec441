namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.IO;

    /// <summary>
    /// Service importing and exporting registry files.
    /// </summary>
    public interface IRegistryManipulationService : IDisposable
    {
        void ImportFile(string filePath);
        void ImportFile(TextReader stream);
        void ExportFile(string exportTemplatePath, string filePath);
        void ExportFile(TextReader exportTemplateStream, TextWriter fileStream);
        void Flush();
    }
}
