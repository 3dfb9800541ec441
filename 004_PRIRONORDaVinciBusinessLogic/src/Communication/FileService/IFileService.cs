/*
 * Contract for file operations on paths. Open returns a file's bytes and Save writes a byte array,
 * next to settable Encoder and Decoder members. Other calls copy, move and delete files, test
 * whether a file exists, build a unique name, switch the read-only flag and report the free disk
 * space of a directory as a ulong.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Encoding;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileService
{
    public interface IFileService {

        IEncoder Encoder { get; set; }
        IDecoder Decoder { get; set; }
        
        byte[] Open(string absoluteFilePath);

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bytes")]
        void Save(string absoluteFilePath, byte[] contentBytes);

        void CopyFile(string sourceFileName, string destinationFileName, bool overwrite);

        void MoveFile(string sourceFileName, string destinationFileName);
        void DeleteFile(string fileName);
        bool FileExists(string fileName);
        string GetUniqueFileName(string fileName);
        
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "ReadOnly")]
        void SetFileReadOnly(string fileName, bool readOnly);

        ulong GetDiskFreeSpace(string directoryName);
    }
}
