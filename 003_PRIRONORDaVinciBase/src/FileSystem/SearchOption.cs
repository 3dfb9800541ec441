/*
 * Chooses the search scope for IDirectory listings: the top directory only, or all subdirectories.
 */
namespace PRIRONOR.DaVinci.Base.FileSystem
{
   public enum SearchOption
   {
      TopDirectoryOnly,
      AllDirectories
   }
}
