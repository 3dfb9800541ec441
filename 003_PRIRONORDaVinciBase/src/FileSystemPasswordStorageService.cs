/*
 * Keeps one password in a text file as a single line of the form identifier:password inside a
 * storage folder. Each public method first calls PrepareStorageLocation, which creates the folder
 * when it is missing and returns the full file path. Storing deletes and rewrites the file, so
 * only the most recently stored identifier survives. Loading and deleting compare only the first
 * line of the file against the identifier.
 */
using System;
using System.Globalization;
using System.IO;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
    public class FileSystemPasswordStorageService : IPasswordStorageService
    {
        private readonly string _storageLocation;
        private readonly string _fileName;
        private IFileSystem _fileSystem;

        public FileSystemPasswordStorageService(string storageLocation, string fileName, IFileSystem fileSystem)
        {
            storageLocation.ThrowIfNullOrEmpty("storageLocation");
            // Resolved to an absolute path once, against the current directory at construction, so
            // later changes to the current directory don't move the store.
            _storageLocation = Path.GetFullPath(storageLocation);
            // A null or empty fileName falls back to ConnectionInfo.dat.
            _fileName = string.IsNullOrEmpty(fileName) ? "ConnectionInfo.dat" : fileName;
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
        }

        /// <inheritdoc/>
        public void StorePassword(string password, string identifier)
        {
            password.ThrowIfNullOrEmpty("password");
            identifier.ThrowIfNullOrEmpty("identifier");

            var fullStoragePath = PrepareStorageLocation();

            DeleteExistingPasswordFile(fullStoragePath);
            WritePassword(password, identifier, fullStoragePath);
        }

        /// <inheritdoc/>
        public string LoadPassword(string identifier)
        {
            identifier.ThrowIfNullOrEmpty("identifier");

            var fullStoragePath = PrepareStorageLocation();

            return ReadPassword(fullStoragePath, identifier);
        }

        /// <inheritdoc/>
        public void DeletePassword(string identifier)
        {
            identifier.ThrowIfNullOrEmpty("identifier");

            var fullStoragePath = PrepareStorageLocation();

            var existingPassword = ReadPassword(fullStoragePath, identifier);
            // The file is removed only when its line belongs to this identifier and holds a
            // non-empty password; for a line such as db: the file stays.
            if (!string.IsNullOrEmpty(existingPassword))
            {
                DeleteExistingPasswordFile(fullStoragePath);
            }
        }

        private string ReadPassword(string fullStoragePath, string identifier)
        {
            if (_fileSystem.File.Exists(fullStoragePath))
            {
                using (var reader = _fileSystem.File.OpenText(fullStoragePath))
                {
                    var line = reader.ReadLine();
                    if (line == null)
                    {
                        return null;
                    }

                    // The colon in the prefix keeps identifier db from matching a line for dbx,
                    // and colons inside the password survive: the line db:a:b returns a:b.
                    var prefix = identifier + ":";

                    if (line.StartsWith(prefix, StringComparison.Ordinal))
                    {
                        return line.Substring(prefix.Length);
                    }
                }
            }

            return null;
        }

        private void WritePassword(string password, string identifier, string fullStoragePath)
        {
            // Written without a line break, and it is the only line in the file.
            var formattedLine = string.Format(CultureInfo.CurrentCulture, "{0}:{1}", identifier, password);
            using (var writer = _fileSystem.File.CreateText(fullStoragePath))
            {
                writer.Write(formattedLine);
            }
        }

        private void DeleteExistingPasswordFile(string fullStoragePath)
        {
            if (_fileSystem.File.Exists(fullStoragePath))
            {
                _fileSystem.File.Delete(fullStoragePath);
            }
        }

        private string PrepareStorageLocation()
        {
            if (!_fileSystem.Directory.Exists(_storageLocation))
            {
                _fileSystem.Directory.CreateDirectory(_storageLocation);
            }

            return Path.Combine(_storageLocation, _fileName);
        }
    }
}
