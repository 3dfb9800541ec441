/*
 * Central source for the device's directory layout. The disk paths are built from RootDirectory
 * and recomputed on each read, so setting RootDirectory redirects every later lookup.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace PRIRONOR.Newton.Updater
{
  public static class BaseDirectories
  {
    public const string SynerexAlnolorDirectoryName = "SYNEREX ALNOLOR";

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static BaseDirectories()
    {
      // An empty root leaves the paths relative, e.g. "SDCard\Temp"; with the root "C:\Sim" the
      // same path becomes "C:\Sim\SDCard\Temp".
      RootDirectory = string.Empty;

      // Computed once, as the directory of the file behind the executing assembly's first module.
      ApplicationDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
    }

    private static string Combine (string path1, string path2)
    {
      // A null or empty first part returns the second part unchanged.
      if (string.IsNullOrEmpty(path1))
      {
        return path2;
      }
      else
      {
        return Path.Combine(path1, path2);
      }
    }

    public static string RootDirectory
    {
      get;
      set;
    }

    public static readonly string ApplicationDirectory;

    public static string UsbDiskRootDirectory
    {
      get { return Combine(RootDirectory, "UsbDisk"); }
    }

    public static string FlashDiskRootDirectory
    {
      get { return Combine(RootDirectory, "FlashDisk"); }
    }

    public static string InternalSdCardRootDirectory
    {
      get { return Combine(RootDirectory, "SDCard"); }
    }
	
	public static string DeviceSoftwareDirectory
    {
      get { return Combine(InternalSdCardRootDirectory, "DeviceSoftware"); }
    }
    
    public static string TemporaryDirectory
    {
      get { return Combine(InternalSdCardRootDirectory, "Temp"); }
    }

    public static string LogDirectory
    {
      get { return Combine(InternalSdCardRootDirectory, "Log"); }
    }
  }
}
