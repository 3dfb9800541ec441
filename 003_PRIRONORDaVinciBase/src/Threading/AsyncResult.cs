/*
 * AsyncResult holds the outcome of an asynchronous call as Completed, Canceled or Faulted, with an
 * exception for the last two, and demands that the outcome be marked handled before disposal. The
 * static Notify methods build a new result, hand it to a callback and dispose it afterwards, so
 * the callback must consume it. The Inherit methods copy or remap this outcome into a new plain or
 * AsyncResult<TResult> result and mark this one handled. Handle dispatches to one callback per
 * status. Dispose throws InvalidOperationException if nothing marked the outcome, so an ignored
 * result fails loudly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Threading
{
	public class AsyncResult : IDisposable
	{
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof (AsyncResult));

		/// <summary>
		/// Status and exception are set once in the constructor and never change.
		/// </summary>
		private readonly AsyncResultStatus _status;
		private readonly Exception         _exception;

		/// <summary>
		/// Set by every consuming method and read by Dispose; volatile so a write made on one
		/// thread is visible to a Dispose on another.
		/// </summary>
		private volatile bool _exceptionHandled;

		private static void Notify(AsyncCallback callback, AsyncResult result)
		{
			// The using disposes the result after the callback returns or throws, and Dispose
			// throws if the callback did not mark the result handled.
			using (result)
			{
			    try
			    {
			        callback(result);
			    }
			    catch (Exception ex)
			    {
			        // Marked before rethrowing so the Dispose at the end of the using does not
			        // throw its own InvalidOperationException, which would replace the callback's
			        // exception.
			        result.ExceptionHandled = true;

			        // The original fault is logged only when the callback threw some other
			        // exception, since that exception is the one that propagates; if the callback
			        // rethrew the stored exception, nothing extra is logged.
			        if (result.Status == AsyncResultStatus.Faulted && result.Exception != ex)
			        {
			            Log.Error("Error in AsyncCallback while THIS exception has been processed: handled=" + result.ExceptionHandled, result.Exception);
			        }

			        throw;
			    }
			}
		}

		public static void NotifyCompleted(AsyncCallback callback)
		{
			callback.ThrowIfNull("callback");
			// The callback must consume the completed result, for example through Handle, or
			// Dispose throws after it returns.
			Notify(callback, CreateCompleted());
		}

		public static void NotifyCanceled(AsyncCallback callback)
		{
			callback.ThrowIfNull("callback");
			Notify(callback, CreateCanceled());
		}

		public static void NotifyFaulted(AsyncCallback callback, Exception exception)
		{
			callback.ThrowIfNull("callback");
			Notify(callback, CreateFaulted(exception));
		}

		public static AsyncResult CreateCompleted()
		{
			return new AsyncResult(AsyncResultStatus.Completed, null);
		}

		public static AsyncResult CreateFaulted(Exception exception)
		{
			return new AsyncResult(AsyncResultStatus.Faulted, exception);
		}

		public static AsyncResult CreateCanceled()
		{
			// A canceled result always carries an exception, so RethrowException has something to
			// throw for Canceled as well as Faulted.
			return new AsyncResult(AsyncResultStatus.Canceled, new SpectraOperationCanceledException());
		}

		protected AsyncResult(AsyncResultStatus status, Exception exception)
		{
			// Only Faulted requires an exception; Completed is built with null.
			if (status == AsyncResultStatus.Faulted && exception == null)
			{
				throw new ArgumentException("exception must not be null if Faulted");
			}

			_status    = status;
			_exception = exception;
		}

		protected bool ExceptionHandled
		{
			get
			{
				return _exceptionHandled;
			}

			set
			{
				_exceptionHandled = value;
			}
		}

		public AsyncResultStatus Status
		{
			get
			{
				return _status;
			}
		}

		public Exception Exception
		{
			get
			{
				return _exception;
			}
		}

		public AsyncResult Inherit()
		{
			// This result is marked first, so it counts as handled even though the copy is a
			// separate object that needs its own handling; a Faulted copy shares the same
			// exception object, while Canceled gets a new one.
			ExceptionHandled = true;

			switch (Status)
			{
			    case AsyncResultStatus.Completed:
					return CreateCompleted();

                case AsyncResultStatus.Canceled:
                    return CreateCanceled();

                case AsyncResultStatus.Faulted:
					return CreateFaulted(Exception);

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		public void NotifyInherit(AsyncCallback callback)
		{
			// Marked before the switch, so this result stays handled even when the callback throws
			// out of Notify.
			ExceptionHandled = true;

			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        NotifyCompleted(callback);
			        break;

			    case AsyncResultStatus.Canceled:
			        NotifyCanceled(callback);
			        break;

			    case AsyncResultStatus.Faulted:
			        NotifyFaulted(callback, Exception);
			        break;

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		/// <summary>
		/// The value is used only when Completed; for Canceled and Faulted it is ignored.
		/// </summary>
		public AsyncResult<TResult> Inherit<TResult>(TResult result)
		{
			ExceptionHandled = true;

			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        return AsyncResult<TResult>.CreateCompleted(result);

			    case AsyncResultStatus.Canceled:
			        return AsyncResult<TResult>.CreateCanceled();

			    case AsyncResultStatus.Faulted:
			        return AsyncResult<TResult>.CreateFaulted(Exception);

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public AsyncResult<TResult> InheritCanceled<TResult>()
		{
			// The status check comes before marking, so a wrongly called method leaves the handled
			// flag unchanged.
			if (Status != AsyncResultStatus.Canceled)
			{
			    throw new InvalidOperationException(StringHelper.Format("InheritCanceled can only be called if Status is Canceled (it is: {0})", Status));
			}

			ExceptionHandled = true;
			return AsyncResult<TResult>.CreateCanceled();
		}

		public AsyncResult InheritFaulted(MapException mapException)
		{
			if (Status != AsyncResultStatus.Faulted)
			{
			    throw new InvalidOperationException(StringHelper.Format("InheritFaulted can only be called if Status is Faulted (it is: {0})", Status));
			}

			ExceptionHandled = true;
			// The new fault is whatever mapException returns; if it returns null, the constructor
			// throws ArgumentException after this result was already marked handled.
			Exception exception = mapException(Exception);
			return CreateFaulted(exception);
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public AsyncResult<TResult> InheritFaulted<TResult>(MapException mapException)
		{
			if (Status != AsyncResultStatus.Faulted)
			{
			    throw new InvalidOperationException(StringHelper.Format("InheritFaulted can only be called if Status is Faulted (it is: {0})", Status));
			}

			ExceptionHandled = true;
			Exception exception = mapException(Exception);
			return AsyncResult<TResult>.CreateFaulted(exception);
		}

		public AsyncResult InheritNotCompleted(MapException mapException)
		{
			// Completed throws without marking, so a completed result passed here still makes
			// Dispose throw unless it is handled elsewhere.
			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        throw new InvalidOperationException(StringHelper.Format("InheritNotCompleted can only be called if Status is Canceled or Faulted (it is: {0})", Status));

			    case AsyncResultStatus.Canceled:
			        ExceptionHandled = true;
			        return CreateCanceled();

			    case AsyncResultStatus.Faulted:
			        ExceptionHandled = true;
			        Exception exception = mapException(Exception);
			        return CreateFaulted(exception);

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		public void NotifyInheritNotCompleted(AsyncCallback callback, MapException mapException)
		{
			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        throw new InvalidOperationException(StringHelper.Format("InheritNotCompleted can only be called if Status is Canceled or Faulted (it is: {0})", Status));

			    case AsyncResultStatus.Canceled:
			        ExceptionHandled = true;
			        Notify(callback, CreateCanceled());
			        break;

			    case AsyncResultStatus.Faulted:
			        ExceptionHandled = true;
			        // The mapped exception goes into a new result that Notify disposes after the
			        // callback; this result is marked before mapping, so a throwing mapException
			        // still leaves it handled.
			        Exception exception = mapException(Exception);
			        Notify(callback, CreateFaulted(exception));
			        break;

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		public AsyncResult<TResult> InheritNotCompleted<TResult>(MapException mapException)
		{
			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        throw new InvalidOperationException(StringHelper.Format("InheritNotCompleted can only be called if Status is Canceled or Faulted (it is: {0})", Status));

			    case AsyncResultStatus.Canceled:
			        ExceptionHandled = true;
			        return AsyncResult<TResult>.CreateCanceled();

			    case AsyncResultStatus.Faulted:
			        ExceptionHandled = true;
			        Exception exception = mapException(Exception);
			        return AsyncResult<TResult>.CreateFaulted(exception);

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		public void NotifyInheritNotCompleted<TResult>(AsyncCallback<TResult> callback, MapException mapException)
		{
			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        throw new InvalidOperationException(StringHelper.Format("InheritNotCompleted can only be called if Status is Canceled or Faulted (it is: {0})", Status));

			    case AsyncResultStatus.Canceled:
			        ExceptionHandled = true;
			        // The typed callback receives an AsyncResult<TResult> built by that class's
			        // own Notify methods.
			        AsyncResult<TResult>.NotifyCanceled(callback);
			        break;

			    case AsyncResultStatus.Faulted:
			        ExceptionHandled = true;
			        Exception exception = mapException(Exception);
			        AsyncResult<TResult>.NotifyFaulted(callback, exception);
			        break;

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		/// <summary>
		/// Completed and Canceled are marked handled before their callbacks run, but Faulted is
		/// not, so handleFaulted must call RethrowException or an Inherit method or Dispose will
		/// throw.
		/// </summary>
		public void Handle(AsyncCallback handleCompleted, AsyncCallback handleCanceled, AsyncCallback handleFaulted)
		{
			switch (Status)
			{
			    case AsyncResultStatus.Completed:
			        ExceptionHandled = true;
			        handleCompleted(this);
			        break;

			    case AsyncResultStatus.Canceled:
			        ExceptionHandled = true;
			        handleCanceled(this);
			        break;

			    case AsyncResultStatus.Faulted:
			        handleFaulted(this);
			        break;

			    default:
			        throw new ArgumentException(StringHelper.Format("Value {0} of type {1} is not supported", Status, typeof(AsyncResultStatus)));
			}
		}

		public void HandleWithNotCompleted(AsyncCallback handleCompleted, AsyncCallback handleNotCompleted)
		{
			// Canceled and Faulted both go to handleNotCompleted, which can read Status to tell
			// them apart; a Faulted result still has to be marked inside it.
			Handle(handleCompleted, handleNotCompleted, handleNotCompleted);
		}

		public void RethrowException()
		{
			// Marking happens before the throw, so a caller that catches the exception can dispose
			// this result without a second error.
			ExceptionHandled = true;

			// Completed returns normally; rethrowing the stored object with throw replaces its
			// stack trace with this method's.
			if (_status == AsyncResultStatus.Faulted || _status == AsyncResultStatus.Canceled)
			{
			    throw _exception;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Throwing exception to notify class misuse.")]
		protected virtual void Dispose(bool disposing)
		{
			// The disposing flag is not checked, and status does not matter: an unhandled
			// Completed result throws too, and only the log entry depends on an exception being
			// present.
			if (!ExceptionHandled)
			{
				if (_exception != null)
				{
					Log.Error("THIS exception has not been handled, throwing InvalidOperationException due to coding error", _exception);
				}
				throw new InvalidOperationException("Missing exception handling for async call.. call AsyncResult.RethrowException");
			}
		}

		public void Dispose()
		{
			// Any InvalidOperationException from Dispose(bool) propagates before SuppressFinalize
			// runs.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
