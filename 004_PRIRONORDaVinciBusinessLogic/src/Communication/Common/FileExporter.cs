/*
 * Writes XML documents and streams to a file on a USB disk or a network share. Each save runs as a
 * task on the output worker and reports an OutputResult through a callback. For the file server, a
 * NetworkConnection to the configured share is opened with stored credentials and held only while
 * writing; a nonzero error code yields FileServerConnectionError and nothing is written. Every
 * write checks free space on the drive named by the path's first segment, creates the target
 * directory, and then writes. The low-space signal, an ArgumentException, becomes NotEnoughMemory,
 * and access and IO failures become ExportUnknownError.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    using NetworkConnection = PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer.NetworkConnection;

    public class FileExporter : IFileExporter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FileExporter));

        /// <summary>
        /// Space demanded when an XML document has no root element, so its size cannot be
        /// estimated.
        /// </summary>
        private static ulong _defaultRequiredDiskSpace = 
            1048576ul; // 1 MB

        private readonly IFileSystem _fileSystem;
        private readonly IWorker _outputWorker;
        private readonly ICredentialStorageService _credentialStorageService;

        public FileExporter(IWorker outputWorker, ICredentialStorageService credentialStorageService, IFileSystem fileSystem)
        {
            _outputWorker = outputWorker.ThrowIfNull("outputWorker");
            _credentialStorageService = credentialStorageService.ThrowIfNull("credentialStorageService");
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
        }

        public void SaveXDocument(System.Xml.Linq.XDocument document, string fileName, FileServiceType fileServiceType, OutputResultCallback completionCallback)
        {
            // Returns at once. The result reaches the caller only through completionCallback,
            // which is invoked inside the queued task.
            _outputWorker.DoTask(
                delegate
                {
                    OutputResult result;

                    if (fileServiceType == FileServiceType.FileServer)
                    {
                        // Disposing the connection at the end of the block releases the share once
                        // the write has finished or failed.
                        using (var connection = GetFileServerConnection())
                        {
                            if (connection.ErrorCode == 0)
                            {
                                result = SaveXDocument(fileName, document);
                            }
                            else
                            {
                                result = OutputResult.FileServerConnectionError;
                            }
                        }
                    }
                    else
                    {
                        result = SaveXDocument(fileName, document);
                    }

                    // Only the three exception types caught by the private overload become
                    // results. Anything else thrown in this task, such as a failure while loading
                    // credentials, leaves the block before the callback is reached.
                    completionCallback(result);
                });
        }

        public void SaveXDocument(System.Xml.Linq.XDocument document, string fileName, OutputResultCallback completionCallback)
        {
            // Only NetworkShare selects the file server; every other AutomaticExportTarget value
            // exports to USB.
            var fileServiceType = (SystemSettings.Communication.AutomaticExportTarget == FileTransferType.NetworkShare
                                       ? FileServiceType.FileServer
                                       : FileServiceType.UsbDevice);
            this.SaveXDocument(document, fileName, fileServiceType, completionCallback);
        }

        public void SaveStream(Stream stream, string fileName, ulong requiredDiskSpace, FileServiceType fileServiceType, OutputResultCallback completionCallback)
        {
            // The caller's stream is disposed by the private SaveStream. When the share connection
            // fails, that method is never reached and the stream is left open.
            _outputWorker.DoTask(
                delegate
                {
                    OutputResult result;

                    if (fileServiceType == FileServiceType.FileServer)
                    {
                        using (var connection = GetFileServerConnection())
                        {
                            if (connection.ErrorCode == 0)
                            {
                                result = SaveStream(stream, fileName, requiredDiskSpace);
                            }
                            else
                            {
                                result = OutputResult.FileServerConnectionError;
                            }
                        }
                    }
                    else
                    {
                        result = SaveStream(stream, fileName, requiredDiskSpace);
                    }

                    completionCallback(result);
                });
        }

        /// <summary>
        /// The USB case yields one path per USB disk root, for example roots D:\ and E:\ with
        /// ExportPath Export give D:\Export and E:\Export. The file server case yields a single
        /// path of the share name, FileServerExportPath and ExportPath combined.
        /// </summary>
        public IEnumerable<string> GetExportPathsFromSettings()
        {
            var fileServiceType = (SystemSettings.Communication.AutomaticExportTarget == FileTransferType.NetworkShare
                                       ? FileServiceType.FileServer
                                       : FileServiceType.UsbDevice);

            switch (fileServiceType)
            {
                case FileServiceType.UsbDevice:
                    {
                        // Select is lazy, so the USB roots are read when the caller enumerates the
                        // result, not when this returns.
                        return UsbRootDirectories.Select(
                            usbDisk => Path.Combine(usbDisk, SystemSettings.Balance.ExportPath));
                    }

                case FileServiceType.FileServer:
                    {
                        return new[]
                                   {
                                       Path.Combine(
                                           Path.Combine(
                                               SystemSettings.Communication.GetNetShareName,
                                               SystemSettings.Communication.FileServerExportPath),
                                           SystemSettings.Balance.ExportPath)
                                   };
                    }

                // The ternary above only produces UsbDevice or FileServer, so this branch is
                // reached only if that mapping changes.
                default:
                    throw new InvalidOperationException("FileServiceType '" + fileServiceType + "' unknown.");
            }
        }

        /// <summary>
        /// Ignores the export target setting entirely and roots the configured ExportPath at the
        /// given path.
        /// </summary>
        public IEnumerable<string> GetExportPathsFromSettings(string rootPath)
        {
            return new[] { Path.Combine(rootPath, SystemSettings.Balance.ExportPath) };
        }

        private OutputResult SaveXDocument(string fileName, System.Xml.Linq.XDocument document)
        {
            try
            {
                // The space estimate is twice the root's character count, two bytes per UTF-16
                // character; for example, 5,000 characters require 10,000 bytes. If the int
                // product overflows, checked throws an OverflowException, which none of the catch
                // blocks below handle.
                EnsureDiskSpace(
                    fileName,
                    document.Root != null
                        ? checked((ulong)(document.Root.ToString().Length * 2))
                        : _defaultRequiredDiskSpace);

                EnsureDirectoryExists(fileName);

                XDocumentHelper.Save(document, fileName);

                return OutputResult.Completed;
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Warn("An exception has occurred.", e);

                return OutputResult.ExportUnknownError;
            }
            catch (ArgumentException e)
            {
                Log.Warn("An exception has occurred.", e);

                // EnsureDiskSpace reports low space with ArgumentException. Any other
                // ArgumentException raised during the write, such as one from path handling, is
                // also reported as NotEnoughMemory.
                return OutputResult.NotEnoughMemory;
            }
            catch (IOException e)
            {
                Log.Warn("An exception has occurred.", e);

                return OutputResult.ExportUnknownError;
            }
        }

        private OutputResult SaveStream(Stream stream, string fileName, ulong requiredDiskSpace)
        {
            try
            {
                // The stream is disposed when this block ends, on success or on any exception.
                using (stream)
                {
                    // requiredDiskSpace comes from the caller and is not compared with the
                    // stream's actual length.
                    EnsureDiskSpace(fileName, requiredDiskSpace);

                    EnsureDirectoryExists(fileName);

                    using (var fileStream = this._fileSystem.File.Create(fileName))
                    {
                        // Copies in 8 KB chunks until Read returns 0, so the stream is read from
                        // its current position to its end.
                        var buffer = new byte[8192];
                        int count;
                        while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, count);
                        }
                    }
                }

                return OutputResult.Completed;
            }
            catch (UnauthorizedAccessException e)
            {
                Log.Warn("An exception has occurred.", e);

                return OutputResult.ExportUnknownError;
            }
            catch (ArgumentException e)
            {
                Log.Warn("An exception has occurred.", e);

                return OutputResult.NotEnoughMemory;
            }
            catch (IOException e)
            {
                Log.Warn("An exception has occurred.", e);

                return OutputResult.ExportUnknownError;
            }
        }

        /// <summary>
        /// Free space equal to the requirement passes; only strictly less throws.
        /// </summary>
        private static void EnsureDiskSpace(string fileName, ulong requiredSpace)
        {
            var freeDiskSpace = GetFreeDiskSpace(fileName);

            if (freeDiskSpace < requiredSpace)
            {
                throw new ArgumentException("document");
            }
        }

        private void EnsureDirectoryExists(string fileName)
        {
            var directoryName = Path.GetDirectoryName(fileName);

            // A bare file name has an empty directory part, so no directory is created and the
            // file goes to the current directory.
            if (!string.IsNullOrEmpty(directoryName) && !_fileSystem.Directory.Exists(directoryName))
            {
                // The directory is resolved to a full path against the process's current directory
                // before it is created.
                DirectoryHelper.CreateDirectory(Path.GetFullPath(directoryName));
            }
        }

        private static ulong GetFreeDiskSpace(string fileName)
        {
            // The drive is the text before the first backslash, for example E: from
            // E:\Export\a.xml. Only backslashes split the path.
            var driveString = fileName.Split('\\').First();
            var storageLocation = new StorageLocation(driveString);
            ulong freeDiskSpace = storageLocation.Info.FreeSpaceInBytes;
            return freeDiskSpace;
        }

        #region NetworkShare
        private NetworkConnection GetFileServerConnection()
        {
            // Credentials are loaded again on every call. The caller owns the returned connection
            // and must dispose it.
            var networkCredential = _credentialStorageService.LoadCredentials();

            return new NetworkConnection(
                SystemSettings.Communication.GetNetShareName,
                networkCredential);
        }
        #endregion NetworkShare

        #region USB
        private IEnumerable<string> UsbRootDirectories
        {
            get
            {
                // The roots are read from the file system catalog on every access, so they track
                // disks that are attached or removed.
                return _fileSystem.Catalog.UsbDiskRoots;
            }
        }
        #endregion USB
    }
}
