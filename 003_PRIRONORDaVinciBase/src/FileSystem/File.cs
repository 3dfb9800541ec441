/*
 * Implements IFile as a thin layer over System.IO.File, FileInfo and Path. Each IOException is
 * caught and rethrown as a new IOException whose message names the file, or both files, with the
 * original as the inner exception; other exception types pass through. On top of that it offers a
 * forced delete and a forced copy that clear the read-only flag first, and a helper that finds an
 * unused file name by numbering.
 */
using System;
using System.Globalization;
using System.IO;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
    internal class File : IFile
    {
        public StreamWriter AppendText(string path)
        {
            try
            {
                return System.IO.File.AppendText(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Without overwrite, an existing destination file makes System.IO.File.Copy throw an
        /// IOException, which surfaces here as a copy error that names both files.
        /// </summary>
        public void Copy(string sourceFileName, string destinationFileName)
        {
            try
            {
                System.IO.File.Copy(sourceFileName, destinationFileName);
            }
            catch (IOException ex)
            {
                throw GenerateCopyException(sourceFileName, destinationFileName, ex);
            }
        }

        public void Copy(string sourceFileName, string destinationFileName, bool overwrite)
        {
            try
            {
                System.IO.File.Copy(sourceFileName, destinationFileName, overwrite);
            }
            catch (IOException ex)
            {
                throw GenerateCopyException(sourceFileName, destinationFileName, ex);
            }
        }

        /// <summary>
        /// Order matters: DeleteForced removes the destination first so a read-only target cannot
        /// block the copy, then the file is copied with overwrite, then it gets
        /// destinationAttributes if given. A null value leaves whatever attributes the copy
        /// produced.
        /// </summary>
        public void CopyForced(string sourceFileName, string destinationFileName, FileAttributes? destinationAttributes)
        {
            DeleteForced(destinationFileName);
            Copy(sourceFileName, destinationFileName, true);
            try
            {
                var newFile = new FileInfo(destinationFileName);

                if (destinationAttributes.HasValue)
                {
                    newFile.Attributes = destinationAttributes.Value;
                }
            }
            catch (IOException ex)
            {
                // Only the attribute step is wrapped here, because Copy and DeleteForced already
                // wrap their own IOExceptions.
                throw GenerateAccessException(destinationFileName, ex);
            }
        }

        /// <summary>
        /// System.IO.File.Create truncates an existing file to zero length and returns an open
        /// read-write stream that the caller must dispose.
        /// </summary>
        public FileStream Create(string path)
        {
            try
            {
                return System.IO.File.Create(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public StreamWriter CreateText(string path)
        {
            try
            {
                return System.IO.File.CreateText(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public void Delete(string path)
        {
            try
            {
                System.IO.File.Delete(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// A null or empty path throws at once; a missing file is a no-op.
        /// </summary>
        public void DeleteForced(string path)
        {
            path.ThrowIfNullOrEmpty("path");

            if (Exists(path))
            {
                // The read-only flag is cleared first because System.IO.File.Delete refuses to
                // delete a read-only file.
                SetReadOnly(path, false);
                Delete(path);
            }
        }

        public bool Exists(string path)
        {
            try
            {
                return System.IO.File.Exists(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public bool IsReadOnly(string path)
        {
            try
            {
                return FileInfoExtensions.IsReadOnly(new FileInfo(path));
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public void SetReadOnly(string path, bool isReadOnly)
        {
            try
            {
                var fileInfo = new FileInfo(path);
                fileInfo.SetReadOnly(isReadOnly);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public void Move(string sourceFileName, string destinationFileName)
        {
            try
            {
                System.IO.File.Move(sourceFileName, destinationFileName);
            }
            catch (IOException ex)
            {
                throw GenerateMoveException(sourceFileName, destinationFileName, ex);
            }
        }

        public FileStream Open(string path, FileMode mode)
        {
            try
            {
                return System.IO.File.Open(path, mode);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public FileStream Open(string path, FileMode mode, FileAccess fileAccess)
        {
            try
            {
                return System.IO.File.Open(path, mode, fileAccess);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public FileStream OpenRead(string path)
        {
            try
            {
                return System.IO.File.OpenRead(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public StreamReader OpenText(string path)
        {
            try
            {
                return System.IO.File.OpenText(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public FileStream OpenWrite(string path)
        {
            try
            {
                return System.IO.File.OpenWrite(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Returns fileName unchanged if it is free; otherwise it inserts -1, -2 and so on before
        /// the extension until a name is free. For example, if report.txt and report-1.txt are
        /// present in C:\data, then C:\data\report.txt gives C:\data\report-2.txt.
        /// </summary>
        public string GetUniqueFileName(string fileName)
        {
            if (!Exists(fileName))
            {
                return fileName;
            }

            var indexCounter = 1;

            // GetDirectoryName can return null, for instance for a root path, and the empty-string
            // fallback keeps Path.Combine from throwing.
            var dir = Path.GetDirectoryName(fileName) ?? string.Empty;
            var name = Path.GetFileNameWithoutExtension(fileName);
            var ext = Path.GetExtension(fileName);

            string newFileName;
            do
            {
                // The postfix increment uses the current value and then advances it, so the first
                // candidate ends in -1 and no number is tried twice; the loop ends as soon as
                // Exists reports false.
                newFileName = Path.Combine(dir, string.Format(CultureInfo.InvariantCulture, "{0}-{1}{2}", name, indexCounter++, ext));
            } while (Exists(newFileName));

            return newFileName;
        }

        public string GetFileNameWithoutExtension(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>
        /// Accepts any Exception so every wrapper can share it; the invariant culture makes the
        /// message read the same on every locale.
        /// </summary>
        private static IOException GenerateAccessException(string path, Exception ex)
        {
            return new IOException(string.Format(CultureInfo.InvariantCulture, "Error when accessing file {0}", path), ex);
        }

        /// <summary>
        /// Names both the source and the destination, since the failure may lie on either side.
        /// </summary>
        private static IOException GenerateCopyException(string sourceFileName, string destFileName, IOException ex)
        {
            return new IOException(string.Format(CultureInfo.InvariantCulture, "Error when copying file {0} to {1}", sourceFileName, destFileName), ex);
        }

        private static IOException GenerateMoveException(string sourceFileName, string destFileName, IOException ex)
        {
            return new IOException(string.Format(CultureInfo.InvariantCulture, "Error when moving file {0} to {1}", sourceFileName, destFileName), ex);
        }
    }
}
