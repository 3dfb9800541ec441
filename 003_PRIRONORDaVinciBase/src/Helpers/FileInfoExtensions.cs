using System.IO;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class FileInfoExtensions
    {
        public static bool IsReadOnly(this FileInfo fileInfo)
        {
            return (fileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        /// <summary>
        /// Sets or clears only the read-only attribute; the other attributes stay.
        /// </summary>
        public static void SetReadOnly(this FileInfo fileInfo, bool isReadOnly)
        {
            fileInfo.Attributes = isReadOnly
                ? fileInfo.Attributes | FileAttributes.ReadOnly
                : fileInfo.Attributes & ~FileAttributes.ReadOnly;
        }
    }
}
