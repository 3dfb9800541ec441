namespace PRIRONOR.DaVinci.Gui
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.XamlBridge.Framework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// Defines an implementation of the <see cref="NotifyPropertyChangedBase" /> type that represents
    /// a labx user message.
    /// </summary>
    public class LabXUserMessageViewModel : NotifyPropertyChangedBase<LabXUserMessageViewModel>, IScrollAreasProvider
    {
        #region Constants and Fields

        /// <summary>
        /// Comparing a colour with this value decides HasDefaultBackgroundColor.
        /// </summary>
        private static readonly Color DefaultBackgroundColor;

        private static readonly Color DefaultTextColor;

        private static readonly ITypeDescriptor<LabXUserMessageViewModel> TypeDescriptor;

        private string _caption;

        private string _icon;

        private Color _backgroundColor;

        private Color _textColor;

        private bool _disposed;

        private bool _isDialog;

        private bool _hasDefaultBackgroundColor;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="LabXUserMessageViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Difficult to break apart.", Scope = "member")]
        static LabXUserMessageViewModel()
        {
            DefaultBackgroundColor = LabXSpectraColor.Background.Transparent;
            DefaultTextColor = LabXSpectraColor.Foreground.DefaultDarkBlue;

            TypeDescriptor = GetTypeDescriptor<LabXUserMessageViewModel>();

            TypeDescriptor.MapProperty("Icon", model => model.Icon);
            TypeDescriptor.MapProperty("Caption", model => model.Caption);
            TypeDescriptor.MapProperty("MessageLines", model => model.MessageLines);
            TypeDescriptor.MapProperty("BackgroundColor", model => model.BackgroundColor);
            TypeDescriptor.MapProperty("HasDefaultBackgroundColor", model => model.HasDefaultBackgroundColor);
            TypeDescriptor.MapProperty("TextColor", model => model.TextColor);
            TypeDescriptor.MapProperty("IsMessageBoxMode", model => model.IsMessageBoxMode);
            TypeDescriptor.MapProperty("ScrollAreaName", model => model.ScrollAreaName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXUserMessageViewModel"/> class.
        /// </summary>
        public LabXUserMessageViewModel(string scrollAreaName)
        {
            // The collection is owned here and disposed in Dispose.
            this.MessageLines = new ObservableCollection<LabXMessageLineViewModel>();

            this._caption = string.Empty;
            this._icon = string.Empty;
            this._backgroundColor = DefaultBackgroundColor;            
            this._hasDefaultBackgroundColor = true;
            this._textColor = DefaultTextColor;
            this.ScrollAreaName = scrollAreaName;
        }

        public string ScrollAreaName { get; private set; }

        /// <summary>
        /// Exposes one vertical scroll area, named by the value given to the constructor.
        /// </summary>
        public IEnumerable<ScrollAreaInfo> ScrollAreas
        {
            get
            {
                yield return new ScrollAreaInfo(ScrollAreaName, Orientation.Vertical);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get
            {
                return this._caption;
            }

            private set
            {
                if (this._caption != value)
                {
                    this._caption = value;
                    this.OnPropertyChanged("Caption");
                    // IsMessageBoxMode is computed from Caption and Icon, so a change to either
                    // must raise it as well.
                    this.OnPropertyChanged("IsMessageBoxMode");
                }
            }
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public string Icon
        {
            get
            {
                return this._icon;
            }

            private set
            {
                if (this._icon != value)
                {
                    this._icon = value;
                    this.OnPropertyChanged("Icon");
                    this.OnPropertyChanged("IsMessageBoxMode");
                }
            }
        }

        /// <summary>
        /// Gets the message background color.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return this._backgroundColor;
            }

            set
            {
                if (this._backgroundColor != value)
                {
                    _backgroundColor = value;
                    this.OnPropertyChanged("BackgroundColor");

                    // Kept in step with the colour; it is true only when the colour equals the
                    // default.
                    HasDefaultBackgroundColor = value == DefaultBackgroundColor;
                }
            }
        }

        /// <summary>
        /// Gets whether the background color is the default background color.
        /// </summary>
        public bool HasDefaultBackgroundColor
        {
            get
            {
                return this._hasDefaultBackgroundColor;
            }

            private set
            {
                if (this._hasDefaultBackgroundColor != value)
                {
                    _hasDefaultBackgroundColor = value;
                    OnPropertyChanged("HasDefaultBackgroundColor");
                }
            }
        }

        /// <summary>
        /// Gets the message text color.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return this._textColor;
            }

            set
            {
                if (this._textColor != value)
                {
                    this._textColor = value;

                    // Note: Text color of all message lines must be updated as well.
                    this.MessageLines.DoForEach(line => line.TextColor = value);

                    this.OnPropertyChanged("TextColor");
                }
            }
        }

        /// <summary>
        /// Gets the message lines.
        /// </summary>
        public ObservableCollection<LabXMessageLineViewModel> MessageLines { get; private set; }


        /// <summary>
        /// Gets whether the caption and the icon are empty. Used in flat dialog to decide if message box mode is
        /// required.
        /// </summary>
        public bool IsMessageBoxMode
        {
            get
            {
                // Message box mode applies only when both the caption and the icon are null or
                // empty.
                return string.IsNullOrEmpty(Caption) && string.IsNullOrEmpty(Icon);
            }
        }

        /// <summary>
        /// Gets whether the message has additional information.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "Needs to be a instanced property for Xamlbridge.")]
        public bool IsAdditionalInformationVisible
        {
            get
            {
                // Always false; it stays an instance property so the view can bind to it.
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this is a dialog.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is a dialog; otherwise, <c>false</c>.
        /// </value>
        public bool IsDialog
        {
            get
            {
                return this._isDialog;
            }

            set
            {
                if (this._isDialog != value)
                {
                    this._isDialog = value;
                    this.OnPropertyChanged("IsDialog");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Update this instance from a protobuffer LabXUserMessage instance.
        /// </summary>
        /// <param name="message">Protobuffer LabXUserMessage instance to initialize this object.</param>
        public void Update(LabXUserMessage message)
        {
            Caption = message.Caption;

            Icon = PathProvider.GetLabXIconPath(message.Icon);
            
            // The default colour is passed in for use by the conversion.
            BackgroundColor = message.MessageBackgroundColor.ConvertToBackgroundColor(DefaultBackgroundColor);
            // Set before the lines are rebuilt, so the new lines receive the final text colour.
            TextColor = message.MessageTextColor.ConvertToForegroundColor(DefaultTextColor);

            // Old lines are cleared before the new ones are added, so lines are never duplicated
            // across updates.
            MessageLines.Clear(true);

            LabXMessageLineViewModel.CreateFromLabXMessage(message.Message, TextColor).DoForEach(x => MessageLines.Add(x));
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release the collection only once.
            if (disposing && !_disposed)
            {
                MessageLines.Clear(true);
                MessageLines.Dispose();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
