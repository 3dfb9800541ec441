/*
 * Keeps three display lines, a title and a key mode, and announces changes to them through events.
 * It also offers four key actions that forward fixed K commands through the delegate given to the
 * constructor. A key action is forwarded only when a delegate exists and the key mode is Send or
 * ExecuteAndSend. Each key action returns whether its command was forwarded.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
	public class Ais : IAis
	{
		#region Constants and Fields

		/// <summary>
		/// Filled with three empty strings by the constructor, so indexes 0 to 2 can be assigned
		/// directly.
		/// </summary>
		private readonly List<string> _displayLines = new List<string>();

		private readonly Action<SicsCommand> _sendCommandToAis;
		private string _displayTitle;
		private readonly SicsCommand _repeatCommand = new SicsCommand("K", "101");
		private readonly SicsCommand _startCommand = new SicsCommand("K", "102");
		private readonly SicsCommand _nextCommand = new SicsCommand("K", "103");
		private readonly SicsCommand _stopCommand = new SicsCommand("K", "104");
		/// <summary>
		/// Starts as Execute, a mode in which the four key methods send nothing and return false.
		/// </summary>
		private KeyMode _keyMode = KeyMode.Execute;

		#endregion

		#region Constructors and Destructors

		public Ais(Action<SicsCommand> sendCommandToAis)
		{
			_sendCommandToAis = sendCommandToAis;

			_displayLines.Add(string.Empty);
			_displayLines.Add(string.Empty);
			_displayLines.Add(string.Empty);
		}

		#endregion

		#region Public Properties

		public IEnumerable<string> DisplayLines
		{
			get
			{
				// Returns the internal list itself, not a copy, so readers see later
				// SetDisplayLine changes.
				return _displayLines;
			}
		}

		#endregion

		#region Public Methods and Operators

		public void SetDisplayLine(int index, string line)
		{
			if (index < 0 || index > 2)
			{
				throw new ArgumentOutOfRangeException("index", "Index must be between 0 and 2");
			}

			_displayLines[index] = line;
			// Unlike DisplayTitle and KeyMode, this raises its event on every call, even when the
			// line text is unchanged.
			FireDisplayLineChanged();
		}

		public string DisplayTitle
		{
			get
			{
				return _displayTitle;
			}

			set
			{
				if (_displayTitle != value)
				{
					_displayTitle = value;
					FireDisplayTitleChanged();
				}
			}
		}

		public KeyMode KeyMode
		{
			get
			{
				return _keyMode;
			}

			set
			{
				if (_keyMode != value)
				{
					_keyMode = value;
					FireKeyModeChanged();
				}
			}
		}

		public event EventHandler DisplayLineChanged;

		public event EventHandler DisplayTitleChanged;

		public event EventHandler KeyModeChanged;

		public bool AisRepeat()
		{
			if (SendKeyToAis())
			{
				_sendCommandToAis(_repeatCommand);
				return true;
			}

			return false;
		}

		public bool AisStart()
		{
			if (SendKeyToAis())
			{
				_sendCommandToAis(_startCommand);
				return true;
			}

			return false;
		}


		public bool AisNext()
		{
			if (SendKeyToAis())
			{
				_sendCommandToAis(_nextCommand);
				return true;
			}

			return false;
		}

		public bool AisStop()
		{
			if (SendKeyToAis())
			{
				_sendCommandToAis(_stopCommand);
				return true;
			}

			return false;
		}

		#endregion

		#region Methods

		private bool SendKeyToAis()
		{
			return _sendCommandToAis != null &&
				(_keyMode == KeyMode.ExecuteAndSend || _keyMode == KeyMode.Send);
		}

		private void FireKeyModeChanged()
		{
			// The handler is copied to a local first, so a subscriber removed between the null
			// check and the call does not cause a null invocation.
			var handler = KeyModeChanged;
			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		private void FireDisplayTitleChanged()
		{
			var handler = DisplayTitleChanged;
			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		private void FireDisplayLineChanged()
		{
			var handler = DisplayLineChanged;
			if (handler != null)
			{
				handler(this, new EventArgs());
			}
		}

		#endregion
	}
}
