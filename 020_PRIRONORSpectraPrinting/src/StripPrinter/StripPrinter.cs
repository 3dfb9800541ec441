/*
 * Abstract base for strip printers: it turns requests to print text, bitmaps, rendered text or
 * labels into print tasks and hands each to the injected print queue. Derived classes build the
 * text-line and label tasks, declare model, family, capabilities and code-page support, and fill
 * the special-character, incoming-command and outgoing-command tables. Text goes through
 * ReplaceSpecialCharacters before it reaches the printer. When built as a SICS server, the base
 * owns a SicsServer whose client port follows PrinterPort, and Dispose releases both the port and
 * the server.
 */
namespace PRIRONOR.Spectra.Printing.StripPrinter
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Linq;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.Spectra.MtSics.Core;
	using PRIRONOR.Spectra.MtSics.Server;
	using PRIRONOR.Spectra.Printing.StripPrinter.Label;
	using Log4Net = global::log4net;

	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace is name is the same as Class name")]
	public abstract class StripPrinter : IStripPrinter, IDisposable
	{
		private static readonly Log4Net.ILog Logger = Log4Net.LogManager.GetLogger(typeof(StripPrinter));

		private readonly IPrintQueue _printQueue;
		private readonly SicsServer _sicsServer;
		private readonly Dictionary<string, ISicsCommandAction> _registeredCommands;

		private volatile IPrinterPort _printerPort;
		private StripPrinterCodePage _codePage;

		public abstract StripPrinterModel Model { get; }

		public abstract StripPrinterFamily Family { get; }

		public abstract StripPrinterCapabilities Capabilities { get; }

		public abstract bool IsCodePageSupported(StripPrinterCodePage codePage);

		/// <summary>
		/// A worker is demanded only in SICS server mode; without that mode _sicsServer and
		/// _registeredCommands stay null and both command registration methods throw
		/// NotSupportedException.
		/// </summary>
		protected StripPrinter(IPrintQueue printQueue, bool isSicsServer = false, IWorker worker = null)
		{
			if (isSicsServer)
			{
				ParameterHelper.ThrowIfNull(worker, "worker");
			}

			_printQueue = ParameterHelper.ThrowIfNull(printQueue, "printQueue");

			UnsupportedCharacterReplacement = '?';

			if (isSicsServer)
			{
				_sicsServer = new SicsServer(worker);
				_registeredCommands = new Dictionary<string, ISicsCommandAction>();
			}
		}

		#region /* CommonSicsCommands */

		public IPrinterPort PrinterPort
		{
			get
			{
				return _printerPort;
			}
			// In server mode the new port is also handed to the SICS server, so it must implement
			// ISicsPort there or the cast throws InvalidCastException.
			set
			{
				_printerPort = value;

				if (_sicsServer != null)
				{
					_sicsServer.ClientPort = (ISicsPort)_printerPort;
				}
			}
		}

		#endregion /* CommonSicsCommands */

		#region /* StripPrinterCommands */

		#region /* Text */

		#region /* Properties */

		/// <summary>
		/// Maps a character to the string written in its place; derived classes fill it and
		/// ReplaceSpecialCharacters applies it.
		/// </summary>
		protected Dictionary<char, string> SpecialCharacters { get { return _specialCharacters; } }

		/// <summary>
		/// Allow-list for RegisterForSicsCommand, matched by CommandName.
		/// </summary>
		protected Collection<SicsCommandDescriptor> IncomingSicsCommands { get { return _incomingSicsCommands; } }

		/// <summary>
		/// Command strings passed to StripPrinterUtility.PrefixCommand together with a space
		/// character.
		/// </summary>
		protected Collection<string> OutgoingCommands { get { return _outgoingCommands; } }

		/// <summary>
		/// The base returns an empty set; derived printers override it to widen what
		/// ReplaceUnsupportedCharacters lets through.
		/// </summary>
		internal virtual IEnumerable<UnicodeBlock> SupportedUnicodeBlocks
		{
			get
			{
				// Intentionally Empty
				return new Collection<UnicodeBlock>();
			}
		}

		public char UnsupportedCharacterReplacement { get; set; }

		public StripPrinterCodePage CodePage
		{
			get
			{
				return _codePage;
			}
			set
			{
				// The check goes to the derived class; on rejection the previous code page is
				// kept.
				if (!IsCodePageSupported(value))
				{
					throw new NotSupportedException(StringHelper.Format("Code page:{0} is not supported", value));
				}

				_codePage = value;
				Logger.DebugFormat("Code page is set to: {0}", _codePage);
			}
		}

		public void RegisterForSicsCommand(SicsCommandDescriptor commandDescriptor, CommandExecutor commandExecutor)
		{
			if (_sicsServer == null)
			{
				throw new NotSupportedException("PRIRONOR SICS handling is not supported. Worker thread had to be provided on instantiation");
			}

			ParameterHelper.ThrowIfNull(commandDescriptor, "commandDescriptor");
			ParameterHelper.ThrowIfNull(commandExecutor, "commandExecutor");

			// A command is accepted only if its name appears in IncomingSicsCommands, so with an
			// empty collection every registration throws.
			if (IncomingSicsCommands.All(c => c.CommandName != commandDescriptor.CommandName))
			{
				throw new NotSupportedException(StringHelper.Format("PRIRONOR SICS Command:{0} is not supported", commandDescriptor.CommandName));
			}

			var commandAction = new DelegateCommandAction(commandDescriptor, commandExecutor);
			_sicsServer.AddCommandAction(commandAction);
			// Keyed by command name so that UnregisterFromSicsCommand can find the same action
			// instance; registering one name twice makes Dictionary.Add throw ArgumentException.
			_registeredCommands.Add(commandDescriptor.CommandName, commandAction);

			Logger.DebugFormat("Registered for the command: {0}", commandDescriptor.CommandName);
		}

		public void UnregisterFromSicsCommand(SicsCommandDescriptor commandDescriptor)
		{
			if (_sicsServer == null)
			{
				throw new NotSupportedException("PRIRONOR SICS handling is not supported. Worker thread had to be provided on instantiation");
			}

			ParameterHelper.ThrowIfNull(commandDescriptor, "commandDescriptor");
			if (!_registeredCommands.ContainsKey(commandDescriptor.CommandName))
			{
				throw new ArgumentException(StringHelper.Format("PRIRONOR SICS Command:{0} was not registered", commandDescriptor.CommandName));
			}

			ISicsCommandAction action;
			// The ContainsKey check above guarantees the lookup finds the action removed from the
			// server below.
			_registeredCommands.TryGetValue(commandDescriptor.CommandName, out action);

			_sicsServer.RemoveCommandAction(action);
			_registeredCommands.Remove(commandDescriptor.CommandName);

			Logger.DebugFormat("Unregistered from the command: {0}", commandDescriptor.CommandName);
		}

		#endregion /* Properties */

		public IPrintJob<IStripPrinter> PrintText(string text)
		{
			ParameterHelper.ThrowIfNull(text, "text");

			// The single text is wrapped in an already completed collection so that it takes the
			// same task path as streamed lines.
			var lines = new BlockingCollection<string>();
			lines.Add(text);
			lines.CompleteAdding();

			return PrintTextLines(lines);
		}

		public IPrintJob<IStripPrinter> PrintTextLines(BlockingCollection<string> lines)
		{
			// The task gets the live collection, so a caller may keep adding lines after the job
			// is queued until it calls CompleteAdding.
			IPrintTask<IStripPrinter> textLinesPrintJob = CreateTextLinesPrintTask(lines);
			return _printQueue.AddJob(textLinesPrintJob);
		}

		protected string ReplaceSpecialCharacters(string textToFilter)
		{
			// Steps run in order: outgoing commands are prefixed first, then special characters
			// are mapped, and finally characters outside the code page are replaced.
			string textToWrite = StripPrinterUtility.PrefixCommand(textToFilter, OutgoingCommands, ' ');
			textToWrite = StripPrinterUtility.ReplaceSpecialCharacters(textToWrite, _specialCharacters);
			// With the UTF-8 code page the text is left untouched
			if (CodePage != StripPrinterCodePage.Utf8)
			{
				textToWrite = StripPrinterUtility.ReplaceUnsupportedCharacters(textToWrite, UnsupportedCharacterReplacement, CodePage, SupportedUnicodeBlocks);
			}

			return textToWrite;
		}

		#endregion /* Text */

		#region /* Graphics */

		public IPrintJob<IStripPrinter> PrintTextGraphically(string input, string fontName, float fontEmSize)
		{
			// Capability is checked before the arguments, so an unsupported printer throws
			// NotSupportedException even for null input.
			if (!Capabilities.IsGraphicPrintingSupported)
			{
				throw new NotSupportedException("Graphic printing is not supported");
			}

			ParameterHelper.ThrowIfNullOrEmpty(input, "input");
			ParameterHelper.ThrowIfNullOrEmpty(fontName, "fontName");

			Bitmap textBitmap = StripPrinterUtility.RenderTextAsBitmap(input, fontName, fontEmSize);
			// The code page value is taken at queue time, so a later change of CodePage does not
			// alter this task.
			return _printQueue.AddJob(new BitmapPrintTask(this, textBitmap, _codePage));
		}

		public IPrintJob<IStripPrinter> PrintBitmap(Bitmap bitmap)
		{
			if (!Capabilities.IsGraphicPrintingSupported)
			{
				throw new NotSupportedException("Graphic printing is not supported");
			}

			ParameterHelper.ThrowIfNull(bitmap, "bitmap");

			return _printQueue.AddJob(new BitmapPrintTask(this, bitmap, _codePage));
		}

		#endregion /* Graphics */

		#endregion /* StripPrinterCommands */

		#region /* Label Commands */

		public IPrintJob<IStripPrinter> PrintLabel(string code)
		{
			// ThrowIfNullOrEmpty hands back the checked code, which goes straight to the derived
			// label task.
			IPrintTask<IStripPrinter> labelPrintJob = CreateLabelPrintTask(ParameterHelper.ThrowIfNullOrEmpty(code, "code"));
			return _printQueue.AddJob(labelPrintJob);
		}

		#region /* DevelopSection */

		#region /* PurelyVirtualPrintCommands */

		protected abstract IPrintTask<IStripPrinter> CreateTextLinesPrintTask(BlockingCollection<string> lines);

		protected abstract IPrintTask<IStripPrinter> CreateLabelPrintTask(string code);

		#endregion /* PurelyVirtualPrintCommands */

		readonly Dictionary<char, string> _specialCharacters = new Dictionary<char, string>();

		readonly Collection<SicsCommandDescriptor> _incomingSicsCommands = new Collection<SicsCommandDescriptor>();
		readonly Collection<string> _outgoingCommands = new Collection<string>();

		#endregion /* DevelopSection */

		#endregion /* Label Commands */

		/// <summary>
		/// Only the port and the SICS server are released; the print queue came from outside and is
		/// left alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_printerPort != null)
				{
					_printerPort.Dispose();
				}

				if (_sicsServer != null)
				{
					_sicsServer.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
