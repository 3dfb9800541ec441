/*
 * Implements IDirectory over System.IO.Directory and DirectoryHelper. It catches IOException and
 * rethrows a new IOException that names the folder, keeping the original as the inner exception.
 * Recursive listings are built by this class itself, walking subdirectories depth first, and a
 * missing root returns an empty array. Copy combines these listings with the injected IFile to
 * reproduce a whole tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
    internal class Directory : IDirectory
    {
        private readonly IFile _file;

        public Directory(IFile file)
        {
            _file = file;
        }

        /// <summary>
        /// Returns a fresh DirectoryInfo for the path once DirectoryHelper has run; exceptions
        /// other than IOException pass through unwrapped.
        /// </summary>
        public DirectoryInfo CreateDirectory(string path)
        {
            try
            {
                DirectoryHelper.CreateDirectory(path);
                return new DirectoryInfo(path);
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
                System.IO.Directory.Delete(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public void Delete(string path, bool recursive)
        {
            try
            {
                if (recursive)
                {
                    DirectoryHelper.DeleteRecursive(path);
                }
                else
                {
                    Delete(path);
                }
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Not wrapped, because System.IO.Directory.Exists returns false for both failures and
        /// missing paths instead of throwing.
        /// </summary>
        public bool Exists(string path)
        {
            return System.IO.Directory.Exists(path);
        }

        public string[] GetDirectories(string path)
        {
            try
            {
                return System.IO.Directory.GetDirectories(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Children come before descendants: all direct children are listed first, then the
        /// descendants of each child in turn. For example, a root with A and B, where A holds A1,
        /// gives [A, B, A1].
        /// </summary>
        public string[] GetDirectories(string path, SearchOption searchOption)
        {
            try
            {
                if (searchOption == SearchOption.AllDirectories)
                {
                    // A missing root yields an empty array here. The top-directory-only branch
                    // below instead lets System.IO report the missing folder, and that error is
                    // then wrapped.
                    if (Exists(path))
                    {
                        var directories = new List<string>(GetDirectories(path));
                        foreach (var directory in GetDirectories(path))
                        {
                            directories.AddRange(GetDirectories(directory, searchOption));
                        }
                        return directories.ToArray();
                    }
                    return Enumerable.Empty<string>().ToArray();
                }
                return GetDirectories(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public string[] GetFiles(string path)
        {
            try
            {
                return System.IO.Directory.GetFiles(path);
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Lists each folder's own files before recursing into its subdirectories. A missing root
        /// gives an empty array, and UnauthorizedAccessException is rewrapped as IOException along
        /// with IOException itself.
        /// </summary>
        public string[] GetFiles(string path, SearchOption searchOption)
        {
            try
            {
                if (Exists(path))
                {
                    if (searchOption == SearchOption.AllDirectories)
                    {
                        var files = new List<string>(GetFiles(path));
                        foreach (var dir in GetDirectories(path))
                        {
                            files.AddRange(GetFiles(dir, searchOption));
                        }
                        return files.ToArray();
                    }
                    return GetFiles(path);
                }
                return Enumerable.Empty<string>().ToArray();
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        /// <summary>
        /// Applies searchPattern at every level through System.IO.Directory.GetFiles. Subfolders
        /// are found with the pattern-free GetDirectories, so the recursion enters every subfolder
        /// whatever its name.
        /// </summary>
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            try
            {
                if (Exists(path))
                {
                    if (searchOption == SearchOption.AllDirectories)
                    {
                        var files = new List<string>(System.IO.Directory.GetFiles(path, searchPattern));
                        foreach (var dir in GetDirectories(path))
                        {
                            files.AddRange(GetFiles(dir, searchPattern, searchOption));
                        }
                        return files.ToArray();
                    }
                    return System.IO.Directory.GetFiles(path, searchPattern);
                }
                return Enumerable.Empty<string>().ToArray();
            }
            catch (IOException ex)
            {
                throw GenerateAccessException(path, ex);
            }
        }

        public void Move(string sourceDirName, string destinationDirName)
        {
            try
            {
                System.IO.Directory.Move(sourceDirName, destinationDirName);
            }
            catch (IOException ex)
            {
                throw GenerateMoveException(sourceDirName, destinationDirName, ex);
            }
        }

        /// <summary>
        /// Copies the files first, then recreates every subdirectory, so empty folders also appear
        /// in the destination.
        /// </summary>
        public void Copy(string sourceDirName, string destinationDirName)
        {
            if (!Exists(sourceDirName))
            {
                throw new ArgumentException("Directory doesn't exist.", sourceDirName);
            }

            foreach (var sourceFileName in GetFiles(sourceDirName, SearchOption.AllDirectories))
            {
                // The destination path is built by replacing the source prefix as a plain string:
                // with source C:\src, file C:\src\sub\a.txt and destination D:\out, the result is
                // D:\out\sub\a.txt. Both roots should therefore be given in the same form, either
                // both with or both without a trailing separator.
                var destFileName = destinationDirName + sourceFileName.Substring(sourceDirName.Length);
                var destFileDir = Path.GetDirectoryName(destFileName);
                // Creates each file's target folder before copying, since the destination tree may
                // not exist yet.
                CreateDirectory(destFileDir);
                // Uses the two-argument Copy, so what happens to an existing destination file is
                // up to the IFile implementation.
                _file.Copy(sourceFileName, destFileName);
            }

            foreach (var sourceDirectoryName in GetDirectories(sourceDirName, SearchOption.AllDirectories))
            {
                var destDirectoryName = destinationDirName + sourceDirectoryName.Substring(sourceDirName.Length);
                CreateDirectory(destDirectoryName);
            }
        }

        private static IOException GenerateMoveException(string sourceDirName, string destDirName, IOException ex)
        {
            return new IOException(string.Format(CultureInfo.InvariantCulture, "Error when moving folder {0} to {1}", sourceDirName, destDirName), ex);
        }

        /// <summary>
        /// Takes Exception rather than IOException, so the UnauthorizedAccessException handler in
        /// GetFiles can reuse it.
        /// </summary>
        private static IOException GenerateAccessException(string path, Exception ex)
        {
            return new IOException(string.Format(CultureInfo.InvariantCulture, "Error when accessing folder {0}", path), ex);
        }
    }
}
