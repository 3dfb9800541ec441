/*
 * Declares one query returning IPv4 addresses as a sequence of strings.
 */
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.Base.Communication
{
   public interface IInternet
   {
      IEnumerable<string> IpV4Addresses();
   }
}
