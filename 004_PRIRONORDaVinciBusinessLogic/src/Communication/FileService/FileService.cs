/*
 * Reads, writes, copies, moves and deletes files, wrapping failures in
 * SpectraOperationFailedException with the original exception as inner exception. Open and Save
 * pass content through the optional Decoder and Encoder, and leave bytes unchanged when these are
 * null. Those two use FileStream directly, while the other operations go through the IFileSystem
 * resolved from the service locator on each access. GetUniqueFileName finds a free name by
 * appending an increasing counter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileService
{
    public class FileService : IFileService
    {
        public IEncoder Encoder { get; set; }

        public IDecoder Decoder { get; set; }

        private static IFileSystem FileSystem
        {
            get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
        }

        public byte[] Open(string absoluteFilePath)
        {
            try
            {
                return ReadBytes(absoluteFilePath);
            }
            catch (Exception ex)
            {
                throw new SpectraOperationFailedException("Could not open file.", ex);
            }
        }

        public void Save(string absoluteFilePath, byte[] contentBytes)
        {
            try
            {
                WriteBytes(absoluteFilePath, contentBytes);
            }
            catch (Exception ex)
            {
                throw new SpectraOperationFailedException("Could not save file.", ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Optional parameters are allowed")]
        public void CopyFile(string sourceFileName, string destinationFileName, bool overwrite)
        {
            // The read-only attribute is cleared first so that an existing read-only destination
            // can be overwritten. This step runs outside the try block, so its exceptions are not
            // wrapped.
            if (overwrite)
            {
                if (FileExists(destinationFileName))
                {
                    SetFileReadOnly(destinationFileName, false);
                }
            }

            try
            {
                FileSystem.File.Copy(sourceFileName, destinationFileName, overwrite);
            }
            catch (Exception ex)
            {
                throw new SpectraOperationFailedException("Could not copy file.", ex);
            }
        }

        public void MoveFile(string sourceFileName, string destinationFileName)
        {
            try
            {
                FileSystem.File.Move(sourceFileName, destinationFileName);
            }
            catch (Exception ex)
            {
                throw new SpectraOperationFailedException("Could not move file.", ex);
            }
        }

        public void DeleteFile(string fileName)
        {
            try
            {
                FileSystem.File.Delete(fileName);
            }
            catch (Exception ex)
            {
                throw new SpectraOperationFailedException("Could not deleted file.", ex);
            }
        }

        /// <summary>
        /// Not wrapped, unlike the other file operations.
        /// </summary>
        public bool FileExists(string fileName)
        {
            return FileSystem.File.Exists(fileName);
        }

        /// <summary>
        /// Example: for out\a.csv when a.csv and a-1.csv both exist, the loop tries a-1.csv, then
        /// a-2.csv, and returns the first name that does not exist.
        /// </summary>
        public string GetUniqueFileName(string fileName)
        {
            if (!FileExists(fileName))
            {
                return fileName;
            }

            var fileCounter = 1;
            // GetDirectoryName returns null for a root path, and an empty string keeps
            // Path.Combine from throwing.
            string filePath = Path.GetDirectoryName(fileName) ?? String.Empty;
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            string fileExtension = Path.GetExtension(fileName);

            string fullFileName;
            do
            {
                // The post-increment makes the first candidate use 1.
                fullFileName = Path.Combine(filePath, String.Format(CultureInfo.InvariantCulture, "{0}-{1}{2}", fileNameWithoutExtension, fileCounter++, fileExtension));
            }
            while (FileExists(fullFileName));

            return fullFileName;
        }

        public void SetFileReadOnly(string fileName, bool readOnly)
        {
            // A missing file is silently ignored.
            if (FileExists(fileName))
            {
                FileSystem.File.SetReadOnly(fileName, readOnly);
            }
        }

        public ulong GetDiskFreeSpace(string directoryName)
        {
            return FileSystem.GetFreeDiskSpace(directoryName).FreeSpaceInBytes;
        }

        private byte[] ReadBytes(string absoluteFilePath)
        {
            using (var fileStream = new FileStream(absoluteFilePath, FileMode.Open, FileAccess.Read))
            using (var binaryReader = new BinaryReader(fileStream))
            {
                // Reads the whole file in one call, with the stream length cast to int for
                // ReadBytes.
                byte[] readBytes = binaryReader.ReadBytes((int)fileStream.Length);
                return Decode(readBytes);
            }
        }

        private byte[] Decode(byte[] bytesToDecode)
        {
            if (Decoder == null)
            {
                return bytesToDecode;
            }
            return Decoder.Decode(bytesToDecode);
        }

        private void WriteBytes(string absoluteFilePath, byte[] contentBytes)
        {
            // FileMode.Create truncates an existing file, so content is always replaced.
            using (var fileStream = new FileStream(absoluteFilePath, FileMode.Create))
            using (var binaryWriter = new BinaryWriter(fileStream))
            {                
                // Writes the raw encoded bytes with no length prefix, so Open can read the file
                // back whole.
                binaryWriter.Write(Encode(contentBytes));
            }
        }

        private byte[] Encode(byte[] bytesToEncode)
        {
            if (Encoder == null)
            {
                return bytesToEncode;
            }
            return Encoder.Encode(bytesToEncode);
        }
    }
}
