/*
 * Logs entries identified by a type, given either as a generic argument or as a Type object, each
 * with an optional detail string.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Log
{
   public interface IHighFrequencyLogger
   {
      /// <summary>
      /// The generic forms carry the entry type only, hence the CA1004 suppressions.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
      void Log<TLogEntry>();

      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
      void Log<TLogEntry>(string logEntryDetail);

      void Log(Type logEntryType);

      void Log(Type logEntryType, string logEntryDetail);
   }
}
