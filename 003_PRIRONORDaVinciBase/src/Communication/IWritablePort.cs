/*
 * Accepts raw bytes to write: count bytes of buffer, starting at offset.
 */
namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface IWritablePort
   {
      void Write(byte[] buffer, int offset, int count);
   }
}
