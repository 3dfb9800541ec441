/*
 * Wraps a socket in a writable SICS port, optionally in write-only mode.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface ISicsPortFactory
   {
      [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "WriteOnly")]
      IWritableSocketSicsPort CreateWritableSocketSicsPort(ISocket socket, bool writeOnly);
   }
}
