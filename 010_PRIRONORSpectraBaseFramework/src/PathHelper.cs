namespace PRIRONOR.Spectra.BaseFramework
{
  using System;
  using System.IO;

  /// <summary>
  /// Helper class for path handling.
  /// </summary>
  public static class PathHelper
  {
    /// <summary>
    /// Get mount name from working directory.
    /// </summary>
    /// <param name="path">The working directory.</param>
    /// <returns>The mount name.</returns>
    public static string GetMountRootPath(string path)
    {
      if (path == null)
      {
        throw new ArgumentNullException("path");
      }

      if (!Path.IsPathRooted(path))
      {
        throw new ArgumentException("Must specify an absolute path", "path");
      }

      // Attention with mounts like: \\server\mount\sub
      var index = path.IndexOf(Path.DirectorySeparatorChar, 1);

      if (index == 1)
      {
        var serverEnd = path.IndexOf(Path.DirectorySeparatorChar, 2);
        index = serverEnd < 0 ? -1 : path.IndexOf(Path.DirectorySeparatorChar, serverEnd + 1);
      }

      if (index <= 1)
      {
        return path;
      }

      // A rooted path such as C:\dir\sub yields C: (the text before the second separator); a lone
      // root or a path with no later separator is returned whole.
      return path.Substring(0, index);
    }
  }
}
