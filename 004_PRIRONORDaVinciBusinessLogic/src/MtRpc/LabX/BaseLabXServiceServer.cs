/*
 * Base for LabX service servers that wraps each remote call with debug logging, optional timing
 * and translation of exceptions into instrument fault types for the client. Derived servers pass a
 * method name, an optional delegate that builds parameter text, and the work itself as a delegate
 * to one of the wrappers. In the InvokeWithLog overloads an RpcException passes through untouched,
 * while every other exception is logged and replaced by an instrument exception chosen by its
 * class. StopWatchLogger times a call only when debug logging is on.
 */
using System;
using System.Diagnostics;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
	public abstract class BaseLabXServiceServer
	{
		protected BaseLabXServiceServer()
		{
			// The logger name is a fixed string, so every derived server logs under the same name
			// rather than under its own class name.
			Log = LogManager.GetLogger(GetType().GetAssembly(), "PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.LabXInterface");
		}

		protected ILog Log { get; private set; }

		/// <summary>
		/// Runs the action like <see cref="InvokeWithLog"/>: an argument fault of the instrument (an
		/// ArgumentException) reaches the client as InstrumentArgumentException.
		/// </summary>
		protected void InvokeWithLogAndInstrumentArgumentExceptionHandling(string methodName, Action action, Func<string> parameterInfo = null)
		{
			InvokeWithLog(methodName, parameterInfo, action);
		}

		protected void InvokeWithLog(string methodName, Func<string> parameterInfo, Action action)
		{
			ParameterHelper.ThrowIfNull(methodName, "methodName");
			ParameterHelper.ThrowIfNull(action, "action");

			Log.DebugFormat("{0}({1})", methodName, parameterInfo.WhenNotNull(x => x()));
			using (new StopWatchLogger(methodName))
			{
				try
				{
					action();
				}
				catch (Exception exception)
				{
					Log.Error(StringHelper.Format("'{0}' failed.)", methodName), exception);

					// Checks run in order and the first match wins, so subclasses such as
					// ArgumentNullException become InstrumentArgumentException; the original
					// exception is kept only in the log, not in the exception sent on, while a
					// bare throw keeps the RpcException's stack trace.
					if (exception is RpcException)
						throw;

					if (exception is NotSupportedException)
						throw new InstrumentNotSupportedException();

					if (exception is NotImplementedException)
						throw new InstrumentNotImplementedException();

					if (exception is ArgumentException)
						throw new InstrumentArgumentException();

					if (exception is OutOfLimitException)
						throw new InstrumentArgumentException();

					if (exception is SpectraException)
						throw new LabXPeripheralServicePeripheralDeviceCommunicationException();
				
					// Anything not matched above, InvalidOperationException included, ends as
					// InstrumentInvalidOperationException.
					throw new InstrumentInvalidOperationException();
				}
			}
		}

		/// <summary>
		/// Narrower than InvokeWithLog: only ArgumentException and InvalidOperationException, with
		/// their subclasses, are logged and become UpdateObjectOperationException; any other
		/// exception, RpcException included, leaves unchanged and is not logged here.
		/// </summary>
		protected void UpdateObjectHandled(string methodName, Func<string> parameterInfo, Action updateAction)
		{
			ParameterHelper.ThrowIfNull(methodName, "methodName");
			ParameterHelper.ThrowIfNull(updateAction, "action");

			Log.DebugFormat("{0}({1})", methodName, parameterInfo.WhenNotNull(x => x()));
			using (new StopWatchLogger(methodName))
			{
				try
				{
					updateAction();
				}
				catch (ArgumentException exception)
				{
					Log.Error(StringHelper.Format("'{0}' failed.)", methodName), exception);

					throw new UpdateObjectOperationException();
				}
				catch (InvalidOperationException exception)
				{
					Log.Error(StringHelper.Format("'{0}' failed.)", methodName), exception);

					throw new UpdateObjectOperationException();
				}
			}
		}

		protected TResponse InvokeWithLog<TResponse>(string methodName, Func<string> parameterInfo, DaVinciFunc<TResponse> func) where TResponse : ICustomSerializable
		{
			ParameterHelper.ThrowIfNull(methodName, "methodName");
			ParameterHelper.ThrowIfNull(func, "func");

			Log.DebugFormat("{0}({1})", methodName, parameterInfo.WhenNotNull(x => x()));
			using (new StopWatchLogger(methodName))
			{
				try
				{
					var result = func();
					// ToDebugString is built only when debug logging is on, so results are not
					// turned into text on normal runs.
					if (Log.IsDebugEnabled)
						Log.DebugFormat("{0} Result: {1}", methodName, ((ICustomSerializable) result).ToDebugString());
					return result;
				}
				catch (Exception exception)
				{
					Log.Error(StringHelper.Format("'{0}' failed.)", methodName), exception);

					// This overload has no OutOfLimitException or SpectraException branches, so
					// those exceptions go through the remaining checks like any other exception.
					if (exception is RpcException)
						throw;
					if (exception is NotSupportedException)
						throw new InstrumentNotSupportedException();
					if (exception is NotImplementedException)
						throw new InstrumentNotImplementedException();
					if (exception is ArgumentException)
						throw new InstrumentArgumentException();
					throw new InstrumentInvalidOperationException();
				}
			}
		}

		private class StopWatchLogger : IDisposable
		{
			private readonly Stopwatch _stopwatch;
			private readonly bool _enabled;
			private readonly string _methodName;
			private static readonly ILog Log = LogManager.GetLogger(typeof (StopWatchLogger));

			public StopWatchLogger(string methodName)
			{
				// Debug level is sampled once here; when it is off, no stopwatch or method name is
				// stored and Dispose logs nothing.
				_enabled = Log.IsDebugEnabled;
				if (!_enabled)
					return;
				_stopwatch = new Stopwatch();
				_stopwatch.Start();
				_methodName = methodName;
			}

			public void Dispose()
			{
				if (_enabled)
				{
					_stopwatch.Stop();
					// Milliseconds divided by a decimal 1000 give seconds with three decimals, so
					// 1534 ms is logged as 1.534 s.
					Log.DebugFormat("Elapsed time for method {0}: {1} s", _methodName, _stopwatch.ElapsedMilliseconds/1000.0m);
				}
				GC.SuppressFinalize(this);
			}
		}
	}
}
