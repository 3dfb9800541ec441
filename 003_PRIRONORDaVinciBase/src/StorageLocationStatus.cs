/*
 * States a storage location can be in, such as corrupt or write-protected.
 */
namespace PRIRONOR.DaVinci.Base
{
   public enum StorageLocationStatus
   {
      Available,
      NotAvailable,
      Corrupt,
      WriteProtected,
      Full
   }
}
