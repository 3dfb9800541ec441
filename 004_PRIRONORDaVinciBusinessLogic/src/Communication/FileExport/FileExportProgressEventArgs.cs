/*
 * Progress event data for a file export that adds the target path and file name to the step counts
 * handled by the base class.
 */
using PRIRONOR.DaVinci.Base.Progress;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileExport
{
  public class FileExportProgressEventArgs : ProgressEventArgs
  {
    public FileExportProgressEventArgs( int totalSteps, int currentStep, string path, string fileName )
      : base( totalSteps, currentStep )
    {
      Path = path;
      FileName = fileName;
    }

    public string Path { get; private set; }
    public string FileName { get; private set; }
  }
}
