/*
 * Path and file-name string helpers. One helper returns the last segment of a path after dropping
 * one trailing separator. The other strips a fixed set of characters from a name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
    public static class FileSystemExtensions
    {
        public static string GetMostNestedDirectoryName(string path)
        {
                  ParameterHelper.ThrowIfNullOrEmpty(path, "path");
            // Only one trailing separator is dropped, so on Windows "C:\data\logs\" becomes
            // "C:\data\logs", which then yields "logs".
            if(path.EndsWith(Path.DirectorySeparatorChar.ToString(CultureInfo.InvariantCulture), StringComparison.Ordinal))
            {
                path = path.Remove(path.Length - 1, 1);
            }

            if (path.Contains(Path.DirectorySeparatorChar))
            {
                // Keeps everything after the last separator.
                return path.Remove(0, path.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            }
            else
            {
                return path;
            }
        }

        private static readonly char[] InvalidFileNameChars = new[] { '\"', '<', '>', '|', ':', '*', '?', '\\', '/' };

        public static string CleanFileName(this string fileName)
        {
            // Removes each listed character in turn; a null fileName throws on the first Replace.
            return InvalidFileNameChars.Aggregate(fileName, (current, c) => current.Replace(Convert.ToString(c, CultureInfo.InvariantCulture), string.Empty));
        }
    }
}
