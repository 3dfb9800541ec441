/*
 * Puts file operations behind an interface that largely mirrors System.IO.File. It adds forced
 * copy and delete, read-only flag handling, unique-name generation and extension stripping.
 * Streams, readers and writers are returned as the standard System.IO types.
 */
using System.IO;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
   public interface IFile
   {
      StreamWriter AppendText(string path);

      void Copy(string sourceFileName,string destinationFileName);

      void Copy(string sourceFileName,string destinationFileName,bool overwrite);

      /// <summary>
      /// destinationAttributes is nullable, so a caller may pass no attributes for the copied file.
      /// </summary>
      void CopyForced(string sourceFileName,string destinationFileName,FileAttributes? destinationAttributes);

      FileStream Create(string path);

      StreamWriter CreateText(string path);

      void Delete(string path);

      void DeleteForced(string path);

      bool Exists(string path);

      bool IsReadOnly(string path);

      void SetReadOnly(string path,bool isReadOnly);

      void Move(string sourceFileName,string destinationFileName);

      /// <summary>
      /// FileMode and FileAccess are the standard System.IO enums, passed through unchanged in
      /// type.
      /// </summary>
      FileStream Open(string path,FileMode mode);

      FileStream Open(string path,FileMode mode,FileAccess fileAccess);

      FileStream OpenRead(string path);

      StreamReader OpenText(string path);

      FileStream OpenWrite(string path);

      string GetUniqueFileName(string fileName);

      string GetFileNameWithoutExtension(string path);
   }
}
