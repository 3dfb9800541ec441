/*
 * Puts directory operations behind an interface whose members largely mirror System.IO.Directory.
 * It adds a Copy method that the library class does not have.
 */
using System.IO;

namespace PRIRONOR.DaVinci.Base.FileSystem
{
   public interface IDirectory
   {
      DirectoryInfo CreateDirectory(string path);

      void Delete(string path);

      void Delete(string path,bool recursive);

      bool Exists(string path);

      string[] GetDirectories(string path);

      /// <summary>
      /// SearchOption here is this namespace's own enum, not System.IO.SearchOption, because types
      /// in the enclosing namespace win over using imports.
      /// </summary>
      string[] GetDirectories(string path,SearchOption searchOption);

      string[] GetFiles(string path);

      string[] GetFiles(string path,SearchOption searchOption);

      string[] GetFiles(string path,string searchPattern,SearchOption searchOption);

      void Move(string sourceDirName,string destinationDirName);

      void Copy(string sourceDirName,string destinationDirName);
   }
}
