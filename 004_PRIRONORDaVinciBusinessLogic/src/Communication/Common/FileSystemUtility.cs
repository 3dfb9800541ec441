/*
 * Decides whether a string can be used as a file path, in three checks that stop at the first
 * failure: it must be non-empty, contain none of the platform's invalid path characters, and be
 * accepted by the FileInfo constructor. It also exposes the directory part of the catalog's
 * application directory path. The file system is resolved from the service locator on every
 * access.
 */
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text.RegularExpressions;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Common
{
    public static class FileSystemUtility
    {
        public static bool IsValidFileName(this string absoluteFileName)
        {
            // The short-circuit order means the FileInfo constructor only sees strings that are
            // non-empty and free of invalid characters.
            return !IsEmptyParameter(absoluteFileName) && ContainsValidPathCharacters(absoluteFileName) && HasValidFileInfo(absoluteFileName);
        }

        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Directoy")]
        public static string RunningDirectoy
        {
            get
            {
                return Path.GetDirectoryName(FileSystem.Catalog.ApplicationDirectory);
            }
        }

        private static bool IsEmptyParameter(string absoluteFileName)
        {
            return string.IsNullOrEmpty(absoluteFileName);
        }

        private static bool ContainsValidPathCharacters(string absoluteFileName)
        {
            // Escaped so that each invalid character is matched literally inside the character
            // class.
            var invalidPathCharsString = "[" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]";
            var invalidPathCharsRegex = new Regex(invalidPathCharsString);
            return !invalidPathCharsRegex.IsMatch(absoluteFileName);
        }

        private static bool HasValidFileInfo(string absoluteFileName)
        {
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(absoluteFileName);
            }
            catch (ArgumentNullException) { }
            catch (System.Security.SecurityException) { }
            catch (ArgumentException) { }
            catch (UnauthorizedAccessException) { }
            catch (PathTooLongException) { }
            catch (NotSupportedException) { }

            // Any of the caught exceptions leaves fileInfo null, so the path counts as invalid.
            // Other exception types propagate to the caller.
            return !ReferenceEquals(fileInfo, null);
        }
    }
}
