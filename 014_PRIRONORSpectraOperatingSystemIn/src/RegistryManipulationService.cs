/*
 * Imports and exports registry keys described by registry files, accepting either a file path or
 * an already open reader or writer. Each operation builds a RegistryFile from its input and does
 * nothing when it holds no keys; otherwise the keys go to RegistryImportExport for import, or for
 * export through a RegistryFileFormatter.
 */
using System.IO;
using Microsoft.Win32;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Manipulates the registry
    /// </summary>
	class RegistryManipulationService : IRegistryManipulationService
	{
		#region Construction

		public RegistryManipulationService()
        {
        }

		#endregion

		#region Operations

        public void ImportFile(string filePath)
        {
            var registryFile = new RegistryFile(filePath);
            if (registryFile.KeysCount > 0)
            {
                RegistryImportExport.ImportProcessKeys(registryFile.Keys);
            }            
        }

        public void ImportFile(TextReader stream)
        {
            var registryFile = new RegistryFile(stream);
            if (registryFile.KeysCount > 0)
            {
                RegistryImportExport.ImportProcessKeys(registryFile.Keys);
            }            
        }

        public void ExportFile(string exportTemplatePath, string filePath)
        {
            var registryFile = new RegistryFile(exportTemplatePath);
            // The template's keys choose what is exported; with no keys the output file is not
            // created at all.
            if (registryFile.KeysCount > 0)
            {
                using(StreamWriter writer = new StreamWriter(filePath))
                {
                    RegistryImportExport.ExportProcessKeys(registryFile.Keys, new RegistryFileFormatter(writer));
                }
            }  
        }

        /// <summary>
        /// The caller owns both the reader and the writer; the writer is not closed here.
        /// </summary>
        public void ExportFile(TextReader exportTemplateStream, TextWriter fileStream)
        {
            var registryFile = new RegistryFile(exportTemplateStream);
            if (registryFile.KeysCount > 0)
            {
                RegistryImportExport.ExportProcessKeys(registryFile.Keys, new RegistryFileFormatter(fileStream));
            }  
        }

	    public void Flush()
	    {
            // Writes pending changes under HKEY_LOCAL_MACHINE to storage.
            Registry.LocalMachine.Flush();
	    }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
		public void Dispose()
		{
		}

		#endregion
	}
}
