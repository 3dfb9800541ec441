/*
 * Installs an optional component from a directory and records it in the registry.
 * InstallOptionalComponent first copies every file under the component's Files\ subfolder, found
 * recursively by GetAllFiles, to a path made from its location inside that folder. It then imports
 * the component's install.reg through the injected registry service, and last writes the
 * component's folder name with the executing assembly's version under
 * HKLM\SOFTWARE\PRIRONOR\OptionalComponents. InstalledOptionalComponents reads the value names
 * back from that key. Because the steps run in that order, an exception while copying or importing
 * leaves the component unregistered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Optional Components Installer Service
    /// </summary>
	class OptionalComponentsInstallerService : IOptionalComponentsInstallerService
	{

        #region Constants and Fields

	    /// <summary>
	    /// Registry key below HKEY_LOCAL_MACHINE whose value names are the installed components;
	    /// each value holds a version string.
	    /// </summary>
	    private const string RegistryPath = @"SOFTWARE\PRIRONOR\OptionalComponents";

	    private readonly IRegistryManipulationService _registryManipulationService;

        #endregion

        #region Constructors and Destructors

        public OptionalComponentsInstallerService(IRegistryManipulationService registryManipulationService)
        {
            _registryManipulationService = registryManipulationService;
        }

        #endregion

        #region Public Methods

        public void InstallOptionalComponent(string componentRootDirectory)
        {
            // Registry file of the component
            string registryFilePath = Path.Combine(componentRootDirectory, @"install.reg");

            // Install Files
            string filesRootDirectory = Path.Combine(componentRootDirectory, @"Files\");
            IEnumerable<string> files = Directory.Exists(filesRootDirectory)
                ? GetAllFiles(filesRootDirectory)
                : new List<string>();

            foreach (string file in files)
            {
                // Removing every occurrence of the Files\ folder path gives the target, so
                // <root>\Files\Windows\a.dll maps to Windows\a.dll.
                var targetFile = file.Replace(filesRootDirectory, string.Empty);
                // An existing target has to be gone before File.Copy, which is called without
                // overwrite and would otherwise throw; read-only and hidden attributes are cleared
                // first so the delete is allowed.
                if (File.Exists(targetFile))
                {
                    var fi = new FileInfo(targetFile);
                    try
                    {
					    fi.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden);
                        File.Delete(targetFile);
                    }
                    catch(IOException)
                    {
                        // When the delete fails with an IOException, such as for a file in use,
                        // the target is renamed to <target>.tmp instead, replacing any earlier
                        // .tmp file, which frees the name for the copy.
                        var tempfile = targetFile + ".tmp";
                        if (File.Exists(tempfile)) File.Delete(tempfile);
                        File.Move(targetFile, tempfile);
                    }
                }

                var targetDirectory = new FileInfo(targetFile).DirectoryName;
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }

			    File.Copy(file, targetFile);				
            }

            // Import registry files
            if (File.Exists(registryFilePath))
            {
                _registryManipulationService.ImportFile(registryFilePath);
            }

			// Register the component
			RegisterComponent(new DirectoryInfo(componentRootDirectory).Name);
		}

		#endregion		

		#region Properties

        public IEnumerable<string> InstalledOptionalComponents
        {
            get
            {
                using(var root = RegistryUtility.GetRootKey(RegistryHive.LocalMachine))
				{                
					using(var listKey = root.OpenSubKey(RegistryPath, false))
					{
						if(listKey != null)
						{
							return listKey.GetValueNames();
						}

						return new string[] {};
					}
				}
			}
		}

		#endregion

		#region Methods

        private static IEnumerable<string> GetAllFiles(string directory)
        {
            if (Directory.Exists(directory))
            {
                var files = new List<string>(Directory.GetFiles(directory));
                foreach (var subDirectory in Directory.GetDirectories(directory))
                {
                    files.AddRange(GetAllFiles(subDirectory));
                }

                return files;
            }
            
			return new List<string>();
        }

        private static void RegisterComponent(string name)
        {
			// Update the registry
			using(var root = RegistryUtility.GetRootKey(RegistryHive.LocalMachine))
			{
				using(var listKey = root.CreateSubKey(RegistryPath))
				{
					// SetValue overwrites an existing entry, so reinstalling a component only
					// updates its version; both keys are flushed so the change is written out at
					// once.
					listKey.SetValue(name, CurrentVersion.ToString());
					listKey.Flush();
				}
				root.Flush();
			}
			
		}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static Version CurrentVersion
        {
            get
            {
                try
                {
                    return Assembly.GetExecutingAssembly().GetName().Version;
                }
                catch
                {
                    return new Version(0, 0, 0, 0);
                }
            }
        }

		#endregion

		#region IDisposable Members

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
		{
		}

		#endregion
	}
}
