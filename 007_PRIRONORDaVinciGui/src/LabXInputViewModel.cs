/*
 * Drives a LabX input screen from ShowInputScreenRequest messages. OnEnterContext lazily creates
 * the work action area and property editor children and arms a one-time scroll restore. Update
 * copies caption, message, icon and colours into bound properties, passes input items to the
 * editor and bottom buttons to the work action area; it dereferences both children, so it must
 * follow OnEnterContext. Show then displays the views. Input from either child becomes a
 * notification tagged with the last window id and goes out through InputNotifier, which must be
 * set before input arrives. OnLeaveContext and Dispose both release the children.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Defines the <see cref="LabXInputViewModel" />
	/// </summary>
	public class LabXInputViewModel : NavigatableViewModel, IWorkactionAreaProvider, ILabXInputViewModel
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXInputViewModel));
		/// <summary>
		/// Passed as the fallback to the colour conversions in Update, and used directly when the
		/// request carries no Message.
		/// </summary>
		private static readonly Color DefaultBackgroundColor = LabXSpectraColor.Background.Transparent;
		private static readonly Color DefaultTextColor = LabXSpectraColor.Foreground.DefaultDarkBlue;

		/// <summary>
		/// Shared by every instance and handed to the base class; the static constructor fills in
		/// its property getters.
		/// </summary>
		private static readonly ITypeDescriptor<LabXInputViewModel> TypeDescriptor = GetTypeDescriptor<LabXInputViewModel>();

		/// <summary>
		/// Defines the _windowId
		/// </summary>
		private string _windowId;

		/// <summary>
		/// Defines the _disposed
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// Defines the _message
		/// </summary>
		private string _message;

		/// <summary>
		/// Defines the _caption
		/// </summary>
		private string _caption;

		/// <summary>
		/// Defines the _icon
		/// </summary>
		private string _icon;

		/// <summary>
		/// Defines the _backgroundColor
		/// </summary>
		private Color _backgroundColor;

		/// <summary>
		/// Defines the _textColor
		/// </summary>
		private Color _textColor;

		/// <summary>
		/// Defines the _isAdditionalInformationVisible
		/// </summary>
		private bool _isAdditionalInformationVisible;

		/// <summary>
		/// Defines the _resetScrollPosition
		/// </summary>
		private bool _resetScrollPosition;

		/// <summary>
		/// Defines the screenInfoService
		/// </summary>
		private IScreenInfoService _screenInfoService;

		/// <summary>
		/// Defines the _propertyEditorViewModel
		/// </summary>
		private LabXPropertyEditorViewModel _propertyEditorViewModel;

		/// <summary>
		/// Defines the _scrollInfo
		/// </summary>
		private readonly Collection<ScrollInfo> _scrollInfo;

		/// <summary>
		/// Defines the _workactionAreaViewModel
		/// </summary>
		private LabXWorkactionAreaViewModel _workactionAreaViewModel;

		/// <summary>
		/// Initializes static members of the <see cref="LabXInputViewModel"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "In the jackPoint environment it is not possible to write to a static field inline. (WERWIN-3388)")]
		static LabXInputViewModel()
		{
			// Registers a getter for each bound property by name; PropertyEditorViewModel and
			// InputNotifier are not registered here.
			TypeDescriptor.MapProperty(nameof(Icon), model => model.Icon);
			TypeDescriptor.MapProperty(nameof(Message), model => model.Message);
			TypeDescriptor.MapProperty(nameof(Caption), model => model.Caption);
			TypeDescriptor.MapProperty(nameof(BackgroundColor), model => model.BackgroundColor);
			TypeDescriptor.MapProperty(nameof(TextColor), model => model.TextColor);
			TypeDescriptor.MapProperty(nameof(IsAdditionalInformationVisible), model => model.IsAdditionalInformationVisible);
			TypeDescriptor.MapProperty(nameof(WorkactionAreaViewModel), model => model.WorkactionAreaViewModel);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LabXInputViewModel"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="navigationRoot">The navigationRoot.</param>
		public LabXInputViewModel(IContext context, INavigationRoot navigationRoot)
			: base(TypeDescriptor, context, navigationRoot)
		{
			// Resolved once per instance and handed to each work action area created in
			// OnEnterContext; Dispose clears it.
			_screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
			// Reused for the lifetime of the instance: Update clears and refills it, and Show
			// reads it once after each OnEnterContext.
			_scrollInfo = new Collection<ScrollInfo>();
			_backgroundColor = DefaultBackgroundColor;
			_textColor = DefaultTextColor;
		}

		/// <summary>
		/// Gets or sets the InputNotifier
		/// </summary>
		public ILabXInputNotifier InputNotifier { get; set; }

		#region Properties

		/// <summary>
		/// Gets Icon.
		/// </summary>
		public string Icon
		{
			get => _icon;
			private set
			{
				// Raises a change notification only when the value really differs, so repeated
				// Updates with the same text do not refresh the view.
				if (_icon != value)
				{
					_icon = value;
					OnPropertyChanged(nameof(Icon));
				}
			}
		}

		/// <summary>
		/// Gets Caption.
		/// </summary>
		public string Caption
		{
			get => _caption;
			private set
			{
				if (_caption != value)
				{
					_caption = value;
					OnPropertyChanged(nameof(Caption));
				}
			}
		}

		/// <summary>
		/// Gets Message.
		/// </summary>
		public string Message
		{
			get => _message;
			private set
			{
				if (_message != value)
				{
					_message = value;
					OnPropertyChanged(nameof(Message));
				}
			}
		}

		/// <summary>
		/// Gets or sets BackgroundColor.
		/// </summary>
		public Color BackgroundColor
		{
			get => _backgroundColor;
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					OnPropertyChanged(nameof(BackgroundColor));
				}
			}
		}

		/// <summary>
		/// Gets or sets TextColor.
		/// </summary>
		public Color TextColor
		{
			get => _textColor;
			set
			{
				if (_textColor != value)
				{
					_textColor = value;
					OnPropertyChanged(nameof(TextColor));
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether to show additional information
		/// </summary>
		public bool IsAdditionalInformationVisible
		{
			get => _isAdditionalInformationVisible;
			private set
			{
				if (_isAdditionalInformationVisible != value)
				{
					_isAdditionalInformationVisible = value;
					OnPropertyChanged(nameof(IsAdditionalInformationVisible));
				}
			}
		}

		/// <summary>
		/// Gets or sets PropertyEditorViewModel.
		/// </summary>
		public LabXPropertyEditorViewModel PropertyEditorViewModel
		{
			get => _propertyEditorViewModel;
			set
			{
				// Compares by reference, so only swapping in a different editor instance, or null,
				// notifies.
				if (!ReferenceEquals(_propertyEditorViewModel, value))
				{
					_propertyEditorViewModel = value;
					OnPropertyChanged(nameof(PropertyEditorViewModel));
				}
			}
		}

		/// <summary>
		/// Gets WorkactionAreaViewModel.
		/// </summary>
		public LabXWorkactionAreaViewModel WorkactionAreaViewModel
		{
			get => _workactionAreaViewModel;
			private set
			{
				if (!ReferenceEquals(_workactionAreaViewModel, value))
				{
					_workactionAreaViewModel = value;
					OnPropertyChanged(nameof(WorkactionAreaViewModel));
				}
			}
		}

		#endregion

		/// <summary>
		/// The OnEnterContext
		/// </summary>
		/// <param name="navigationTicket">The navigationTicket<see cref="NavigationTicket"/></param>
		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// After Dispose the service field is null, so entering again is rejected instead of
			// building children with a null service.
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			// Children are created only when missing, so they survive repeated Updates; after
			// OnLeaveContext releases them, the next entry builds fresh ones.
			if (WorkactionAreaViewModel == null)
			{
				WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(_screenInfoService, ScreenKind.FullScreen, HandleInputData);
			}

			if (PropertyEditorViewModel == null)
			{
				// Editor input is sent with the item's own ForceSend flag, whereas work action
				// area input goes through HandleInputData with false; _windowId is read when the
				// input occurs, not when the editor is created.
				PropertyEditorViewModel = new LabXPropertyEditorViewModel(inputData => InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), inputData.ForceSend), "LabXDialogPropertyEditor", true);
			}

			// Makes the next Show apply the stored scroll positions once.
			_resetScrollPosition = true;
		}

		/// <summary>
		/// The OnLeaveContext
		/// </summary>
		/// <param name="navigationTicket">The navigationTicket<see cref="NavigationTicket"/></param>
		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			// Hides the editor view before the main input view.
			HideView(ViewKeys.LabXInputPropertyEditorFullScreenView);
			HideView(ViewKeys.LabXInput);
			// Releases both children, so a later OnEnterContext must recreate them before Update
			// is called.
			ReleaseResources();
		}

		/// <summary>
		/// The IsMessagePopupNeeded
		/// </summary>
		/// <param name="message">The message<see cref="ShowInputScreenRequest"/></param>
		/// <returns>The <see cref="bool"/></returns>
		public bool IsMessagePopupNeeded(ShowInputScreenRequest message)
		{
			// Throws when the request or its Message is null, unlike Update, which tolerates a
			// missing Message.
			ParameterHelper.ThrowIfNull(message, nameof(message));
			ParameterHelper.ThrowIfNull(message.Message, "message.Message");

			// True only on an XSR terminal with exactly one input item, plus a caption that
			// differs from that item's label, or non-empty message text, or a non-empty icon.
			// Example: label "Weight", caption "Weight", no text or icon gives false; caption
			// "Tare" gives true.
			return TypeDataSettings.IsXsrTerminal && message.InputItems != null && message.InputItems.Items.Length == 1 && ((!string.IsNullOrEmpty(message.Message.Caption) && message.InputItems.Items.First().Label != message.Message.Caption) || !string.IsNullOrEmpty(message.Message.Message) || !string.IsNullOrEmpty(message.Message.Icon));
		}

		/// <summary>
		/// The Update
		/// </summary>
		/// <param name="message">The message<see cref="ShowInputScreenRequest"/></param>
		public void Update(ShowInputScreenRequest message)
		{
			ParameterHelper.ThrowIfNull(message, nameof(message));

			// Kept for the reply's PreviousWindowId and for every input notification sent
			// afterwards.
			_windowId = message.WindowId;

			Caption = message.Message.WhenNotNull(x => x.Caption);
			Message = message.Message.WhenNotNull(x => x.Message);
			Icon = message.Message.WhenNotNull(x => PathProvider.GetLabXIconPath(x.Icon));

			var isMessageSet = message.Message != null;
			BackgroundColor = isMessageSet ? message.Message.MessageBackgroundColor.ConvertToBackgroundColor(DefaultBackgroundColor) : DefaultBackgroundColor;
			TextColor = isMessageSet ? message.Message.MessageTextColor.ConvertToForegroundColor(DefaultTextColor) : DefaultTextColor;
			// Derived from the Message property just assigned, so an empty or null message text
			// hides the additional information area.
			IsAdditionalInformationVisible = !string.IsNullOrEmpty(Message);

			// Without input items the editor keeps whatever items it already had.
			if (message.InputItems != null)
			{
				PropertyEditorViewModel.Update(message.InputItems);
			}

			if (message.VisualStateSettings != null)
			{
				// True is supplied as the value for a missing InputItems, so scroll handling runs
				// when there are no items or when no control has focus (FocusIndex below zero).
				var noFocussableControl = message.InputItems.WhenNotNull(x => x.FocusIndex < 0, true);
				if (noFocussableControl)
				{
					switch (message.VisualStateSettings.VisualStateMode)
					{
						// Replaces the stored positions with those carried in the visual state;
						// when VisualState is null, the previous positions are kept.
						case VisualStateMode.Initialized:
							if (message.VisualStateSettings.VisualState != null)
							{
								_scrollInfo.Clear();
								message.VisualStateSettings.VisualState.RetrieveScrollInfo(_scrollInfo);
							}

							break;
						// Stores a single vertical position of 0 for the editor's scroll area; any
						// other mode leaves the stored positions untouched.
						case VisualStateMode.ScrollToTop:
							_scrollInfo.Clear();
							_scrollInfo.Add(new ScrollInfo {Name = PropertyEditorViewModel.ScrollAreaName, Orientation = Orientation.Vertical, ScrollPosition = 0});
							break;
					}
				}
			}

			// Always called, so the work action area must already exist; the bottom buttons come
			// from the request context.
			WorkactionAreaViewModel.Update(message.Context.WhenNotNull(x => x.BottomButtons));
		}

		/// <summary>
		/// The Show
		/// </summary>
		/// <param name="navigationTicket">The navigationTicket<see cref="NavigationTicket"/></param>
		public void Show(NavigationTicket navigationTicket)
		{
			// The main view uses the caller's ticket; the editor view is shown with an empty
			// ticket and only when there are input items.
			ShowView(ViewKeys.LabXInput, navigationTicket);

			if (PropertyEditorViewModel.InputItems.Any())
			{
				ShowView(ViewKeys.LabXInputPropertyEditorFullScreenView, NavigationTicket.EmptyTicket);

				// Only the first Show after entering the context restores positions, so later
				// Shows keep the user's current scrolling.
				if (_resetScrollPosition)
				{
					PropertyEditorViewModel.UpdateScrollPositions(_scrollInfo.ToArray(), Logger);
					_resetScrollPosition = false;
				}
			}
		}

		/// <summary>
		/// The CreateReply
		/// </summary>
		/// <returns>The <see cref="ShowLabXWindowReply"/></returns>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "Use ToString without IFormatProvider")]
		public ShowLabXWindowReply CreateReply()
		{
			// Reports the window id of the last Update, plus the editor's current scroll positions
			// while the editor exists.
			var popupReply = new ShowLabXWindowReply {PreviousWindowId = _windowId};

			if (PropertyEditorViewModel != null)
			{
				popupReply.AddScrollInfos(PropertyEditorViewModel, Logger);
			}

			return popupReply;
		}

		/// <summary>
		/// The HandleInputData
		/// </summary>
		/// <param name="inputData">The inputData<see cref="LabXElementInputData"/></param>
		/// <returns>The <see cref="bool"/></returns>
		private bool HandleInputData(LabXElementInputData inputData)
		{
			// Callback given to the work action area; it never forces sending, and it needs
			// InputNotifier to be set.
			return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
		}

		/// <summary>
		/// The Clear
		/// </summary>
		public void Clear()
		{
			// Null-conditional because ReleaseResources calls this on every leave and dispose,
			// even when the children were never created or are already released.
			PropertyEditorViewModel?.Clear();
			WorkactionAreaViewModel?.Buttons.Clear(true);
		}

		/// <summary>
		/// The Dispose
		/// </summary>
		/// <param name="disposing">The disposing<see cref="bool"/></param>
		protected override void Dispose(bool disposing)
		{
			// Releases resources only once and only on an explicit dispose; the base class is
			// disposed in every case.
			if (disposing && !_disposed)
			{
				ReleaseResources();
				_screenInfoService = null;
				_disposed = true;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The ReleaseResources
		/// </summary>
		private void ReleaseResources()
		{
			Clear();

			if (WorkactionAreaViewModel != null)
			{
				// The property is cleared before the child is disposed, so observers get the null
				// change notification while the old instance is still intact.
				var workactionAreaViewModel = WorkactionAreaViewModel;
				WorkactionAreaViewModel = null;
				workactionAreaViewModel.Dispose();
			}

			if (PropertyEditorViewModel != null)
			{
				var propertyEditor = PropertyEditorViewModel;
				PropertyEditorViewModel = null;
				propertyEditor.Dispose();
			}
		}
	}
}
