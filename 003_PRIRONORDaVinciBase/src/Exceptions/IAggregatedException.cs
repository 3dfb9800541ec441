/*
 * Lets an exception expose a collection of several exceptions. The suppression permits the
 * Exception suffix on an interface name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Exceptions
{
   [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
   public interface IAggregatedException
   {
      ICollection<Exception> Exceptions { get; }
   }
}
