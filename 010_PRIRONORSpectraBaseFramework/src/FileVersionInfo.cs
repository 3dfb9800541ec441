namespace PRIRONOR.Spectra.BaseFramework
{
  /// <summary>
  /// The file version (major.minor.build.private) stored in a program file's version resource.
  /// </summary>
  public sealed class FileVersionInfo
  {
    private FileVersionInfo(System.Diagnostics.FileVersionInfo info)
    {
      FileMajorPart = info.FileMajorPart;
      FileMinorPart = info.FileMinorPart;
      FileBuildPart = info.FileBuildPart;
      FilePrivatePart = info.FilePrivatePart;
    }

    public int FileMajorPart { get; private set; }

    public int FileMinorPart { get; private set; }

    public int FileBuildPart { get; private set; }

    public int FilePrivatePart { get; private set; }

    public static FileVersionInfo GetVersionInfo(string fileName)
    {
      return new FileVersionInfo(System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName));
    }
  }
}
