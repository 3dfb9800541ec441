using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// The LabXButtonBaseViewModel class.
	/// </summary>
	public abstract class LabXButtonBaseViewModel : NotifyPropertyChangedBase
	{
		#region Public methods

		/// <summary>
		/// Occurs when [notifying input].
		/// </summary>
		public event EventHandler<NotifyingInputEventArgs> NotifyingInput;

		/// <summary>
		/// Registers the button base property mapping.
		/// </summary>
		/// <typeparam name="TViewModel">The type of the view model.</typeparam>
		/// <param name="descriptor">The descriptor.</param>
		protected static void RegisterButtonBasePropertyMapping<TViewModel>(ITypeDescriptor<TViewModel> descriptor)
			where TViewModel : LabXButtonBaseViewModel
		{
			// Maps each view property to the view model; IsSelected and IsPressed are the only
			// two-way mappings, so the view can write them back.
			ParameterHelper.ThrowIfNull(descriptor, "descriptor");
			descriptor.MapProperty("PressedCommand", m => m.PressedCommand);
			descriptor.MapProperty("Label", m => m.Label);
			descriptor.MapProperty("Width", m => m.Width);
			descriptor.MapProperty("IsSelected", vm => vm.IsSelected, (vm, s) => vm.IsSelected = s);
			descriptor.MapProperty("IsSelectable", vm => vm.IsSelectable);
			descriptor.MapProperty("IsBlank", m => m.IsBlank);
			descriptor.MapProperty("IconRegular", m => m.IconRegular);
			descriptor.MapProperty("IconPressed", m => m.IconPressed);
			descriptor.MapProperty("IconDisabled", m => m.IconDisabled);
			descriptor.MapProperty("DataTemplate", vm => vm.DataTemplate);
			descriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, p) => vm.IsPressed = p);
			descriptor.MapProperty("CurrentIcon", vm => vm.CurrentIcon);
		}

		#endregion Public methods

		#region Protected methods

		/// <summary>
		/// Initializes a new instance of the <see cref="LabXButtonBaseViewModel"/> class.
		/// </summary>
		/// <param name="typeDescriptor">The type descriptor.</param>
		/// <param name="index">The button index.</param>
		/// <param name="buttonGroup">The button group.</param>
		protected LabXButtonBaseViewModel(ITypeDescriptor typeDescriptor, int index, ButtonGroup buttonGroup)
			: base(typeDescriptor)
		{
			this._buttonGroup = buttonGroup;
			this.Index = index;
			this.PressedCommand = new RelayCommand(this.HandlePressedCommand);
		}

		/// <summary>
		/// Gets the current culture.
		/// </summary>
		protected static CultureInfo CurrentCulture => ServiceLocator.Default.GetInstance<ILocalization>().Culture;

		#endregion Protected methods

		#region Public properties

		/// <summary>
		/// Gets the pressed command.
		/// </summary>
		public ICommand PressedCommand { get; private set; }

		/// <summary>
		/// Gets or sets the input handler.
		/// </summary>
		public LabXElementInputHandler InputHandler { get; set; }

		/// <summary>
		/// Gets or sets the button index.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets label of this instance.
		/// </summary>
		public string Label
		{
			get
			{
				return this._label;
			}

			set
			{
				if (value != this._label)
				{
					this._label = value;
					this.OnPropertyChanged("Label");
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of this instance.
		/// </summary>
		public int Width
		{
			get
			{
				return this._width;
			}

			set
			{
				if (value != this._width)
				{
					this._width = value;
					this.OnPropertyChanged("Width");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether this instance is blank.
		/// </summary>
		public bool IsBlank
		{
			get
			{
				return this._isBlank;
			}

			set
			{
				if (value != this._isBlank)
				{
					this._isBlank = value;
					this.OnPropertyChanged("IsBlank");
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether this instance is selectable.
		/// </summary>
		public bool IsSelectable
		{
			get
			{
				return this._isSelectable;
			}

			set
			{
				if (value != this._isSelectable)
				{
					this._isSelectable = value;
					this.OnPropertyChanged("IsSelectable");
					// IsSelected depends on IsSelectable, so its binding must refresh too.
					this.OnPropertyChanged("IsSelected");
				}
			}
		}

		/// <summary>
		/// Sets the <see cref="IsSelected"/> property to the given value. Update will not trigger interface notification.
		/// </summary>
		/// <param name="value">The new property value.</param>
		public void SetIsSelectedWithoutNotification(bool value)
		{
			// Suppresses the input handler result during the assignment; the property change and
			// NotifyingInput event are still raised, and the flag is reset even on exception.
			try
			{
				this._isUpdateInProgress = true;
				this.IsSelected = value;
			}
			finally
			{
				this._isUpdateInProgress = false;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether this instance is selected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				// A button that is not selectable always reads as unselected, even if the stored
				// flag is true.
				return this._isSelected && this._isSelectable;
			}

			set
			{
				if (value != this._isSelected)
				{
					this._isSelected = value;
					// While not selectable the stored value changes silently; becoming selected
					// notifies input like a press.
					if (this._isSelectable)
					{
						this.OnPropertyChanged("IsSelected");
						if (this._isSelected)
						{
							this.NotifyInput(null, false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the bnutton is pressed.
		/// </summary>
		public bool IsPressed
		{
			get
			{
				return this._isPressed;
			}

			set
			{
				if (value != this._isPressed)
				{
					this._isPressed = value;
					this.OnPropertyChanged("IsPressed");
					// Released icon depends on selectability: regular when selectable, disabled
					// otherwise.
					if (this._isPressed)
					{
						this.CurrentIcon = this.IconPressed;
					}
					else if (this.IsSelectable)
					{
						this.CurrentIcon = this.IconRegular;
					}
					else
					{
						this.CurrentIcon = this.IconDisabled;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the data template name.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public string DataTemplate
		{
			get
			{
				return this._dataTemplate;
			}

			private set
			{
				if (this._dataTemplate != value)
				{
					this._dataTemplate = value;
					this.OnPropertyChanged(nameof(this.DataTemplate));
				}
			}
		}

		/// <summary>
		/// Gets or sets the label button icon.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
		public string IconName
		{
			get
			{
				return this._iconName;
			}

			private set
			{
				if (value != this._iconName)
				{
					this._iconName = value;

					this.OnPropertyChanged(nameof(this.IconName));
					// The three icon paths derive from IconName, so each needs its own
					// notification.
					this.OnPropertyChanged(nameof(this.IconRegular));
					this.OnPropertyChanged(nameof(this.IconPressed));
					this.OnPropertyChanged(nameof(this.IconDisabled));
				}
			}
		}

		/// <summary>
		/// Gets the path of the icon belonging to <see cref="IconRegular"/>.
		/// </summary>
		public string IconRegular => PathProvider.GetIconPath(this.IconName, IconState.Regular);

		/// <summary>
		/// Gets the path of the icon belonging to <see cref="IconPressed"/>.
		/// </summary>
		public string IconPressed => PathProvider.GetIconPath(this.IconName, IconState.Pressed);

		/// <summary>
		/// Gets the path of the icon belonging to <see cref="IconDisabled"/>.
		/// </summary>
		public string IconDisabled => PathProvider.GetIconPath(this.IconName, IconState.Disabled);

		/// <summary>
		/// Gets the path of the icon which is displayed at the moment. Normally this is a combination of <see cref="IconName"/> and <see cref="IconState" />,
		/// but it could be also hardcoded, if two different <see cref="IconState"/> should have the same icon.
		/// </summary>
		public string CurrentIcon
		{
			get
			{
				return this._currentIcon;
			}

			private set
			{
				// Static Equals handles null on either side.
				if (!Equals(this._currentIcon, value))
				{
					this._currentIcon = value;
					this.OnPropertyChanged(nameof(this.CurrentIcon));
				}
			}
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Updates this instance with the specified request.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="inputHandler">The input handler.</param>
		/// <param name="width">The width.</param>
		public void Update(LabXButtonBase request, LabXElementInputHandler inputHandler, int? width)
		{
			ParameterHelper.ThrowIfNull(request, "request");

			// Setting the flag before the try makes every property change during the update skip
			// the input handler, so a remote update is not reported back as user input.
			this._isUpdateInProgress = true;
			try
			{
				this.InputHandler = inputHandler;
				this.InternalUpdate(request, width);
			}
			finally
			{
				this._isUpdateInProgress = false;
			}
		}

		#endregion Public methods

		#region Protected methods

		/// <summary>
		/// Gets the <see cref="DataTemplate"/> name which matches the specified request.
		/// </summary>
		/// <param name="request">the request from PRIRONOR-RPC.</param>
		/// <returns>the name of the corresponding <see cref="DataTemplate"/>.</returns>
		protected virtual string GetDataTemplate(LabXButtonBase request)
		{
			if (this.IsBlank)
			{
				return "Blank";
			}

			return "Standard";
		}

		/// <summary>
		/// Gets the name of <see cref="IconName"/> which matches the specified request.
		/// </summary>
		/// <param name="request">the request from PRIRONOR-RPC.</param>
		/// <returns>the name of the icon.</returns>
		protected virtual string GetIconName(LabXButtonBase request)
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the name of a standard <see cref="IconName"/> which matches the specified inut icon name.
		/// </summary>
		/// <param name="iconName">the inut icon name.</param>
		/// <returns>the name of standard icon.</returns>
		protected static string GetStandardIconName(string iconName)
		{
			// Appends the "_re" suffix once; null, empty or already-suffixed names come back
			// unchanged, e.g. "home" becomes "home_re".
			if (!string.IsNullOrEmpty(iconName) && !iconName.EndsWith("_re", StringComparison.Ordinal))
			{
				return iconName + "_re";
			}

			return iconName;
		}

		/// <summary>
		/// Updates this instance with the specified request.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="width">The width.</param>
		protected virtual void InternalUpdate(LabXButtonBase request, int? width)
		{
			// IconName must be set first because SetButtonState reads the icon paths derived from
			// it.
			this.IconName = this.GetIconName(request);
			this.SetButtonState(request);
			this.Label = request.Label;
			// The template is computed after the state is applied, since it depends on IsBlank.
			this.DataTemplate = this.GetDataTemplate(request);
			// A null width leaves the current width unchanged.
			if (width != null)
			{
				this.Width = width.Value;
			}
		}

		/// <summary>
		/// Handles the pressed command.
		/// </summary>
		protected virtual void HandlePressedCommand()
		{
			this.NotifyInput(null, false, false);
		}

		/// <summary>
		/// Notifies the input event.
		/// </summary>
		/// <param name="changedData">The button label.</param>
		/// <param name="isScannerInput">Is it scanner input.</param>
		/// <param name="isKeyboardOkButtonPressed">Is keyboard Ok button pressed.</param>
		/// <returns>
		/// Returns true, if event was processed, otherwise false.
		/// </returns>
		protected bool NotifyInput(string changedData, bool isScannerInput, bool isKeyboardOkButtonPressed)
		{
			// OnNotifyingInput always fires; the input handler runs only for a selectable button
			// outside an update, thanks to short-circuit evaluation.
			var args = new NotifyingInputEventArgs(new LabXElementInputData(this._buttonGroup, this.Index, changedData, isScannerInput, isKeyboardOkButtonPressed));
			this.OnNotifyingInput(args);
			// InputHandler is invoked without a null check, so it must be set through Update
			// before a selectable button reports input.
			return this.IsSelectable && !this._isUpdateInProgress && this.InputHandler(args.InputData);
		}

		/// <summary>
		/// Called when [notifying input].
		/// </summary>
		/// <param name="e">The <see cref="NotifyingInputEventArgs"/> instance which holds the input event data.</param>
		protected virtual void OnNotifyingInput(NotifyingInputEventArgs e)
		{
			var handler = this.NotifyingInput;
			handler?.Invoke(this, e);
		}

		#endregion Protected methods

		#region Private methods

		private void SetButtonState(LabXButtonBase request)
		{
			switch (request.State)
			{
				case ButtonState.Enabled:
				{
					this.IsSelectable = true;
					this.IsBlank = false;
					this.CurrentIcon = this.IconRegular;
					break;
				}

				case ButtonState.Disabled:
				{
					this.IsSelectable = false;
					this.IsBlank = false;
					this.CurrentIcon = this.IconDisabled;
					break;
				}

				// This state leaves CurrentIcon untouched and renders the button with the blank
				// template.
				case ButtonState.EnabledNonSelectable:
				{
					this.IsSelectable = false;
					this.IsBlank = true;
					break;
				}
			}
		}

		#endregion Private methods

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public virtual void Clear()
		{
		}

		#region Private fields

		private readonly ButtonGroup _buttonGroup;
		private string _label;
		private bool _isBlank;
		private bool _isSelectable;
		private bool _isSelected;
		private int _width;
		private bool _isUpdateInProgress;
		private string _iconName;
		private string _dataTemplate;
		private string _currentIcon;
		private bool _isPressed;

		#endregion Private fields
	}
}
