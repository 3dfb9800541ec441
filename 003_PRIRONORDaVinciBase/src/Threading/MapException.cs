/*
 * Delegate turning one exception into another; the suppression permits the Exception suffix.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Threading
{
   [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
   public delegate Exception MapException(Exception exceptionToMap);
}
