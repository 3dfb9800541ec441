/*
 * Extends step progress reporting with notifications for a process result, a cancellation, an
 * abort reason or an exception. The result, abort reason and exception can each be read back
 * through a matching property.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Progress
{
   /// <summary>
   /// Because TResult is a class and TAbortReason a struct, ProcessResult may be null and
   /// AbortReason is nullable.
   /// </summary>
   [SuppressMessage("Microsoft.Design","CA1005:AvoidExcessiveParametersOnGenericTypes",Justification = "Used to simplify usage of the interface, especially the for the result type.")]
   public interface IProcessProgress<TStep,TResult,TAbortReason> : IProgress<TStep>
      where TResult : class
      where TAbortReason : struct
   {
      void ReportResult(TResult processResult);

      TResult ProcessResult { get; }

      void NotifyCanceled();

      void NotifyAbort(TAbortReason abortReason);

      TAbortReason? AbortReason { get; }

      void NotifyException(Exception exception);

      Exception Exception { get; }
   }
}
