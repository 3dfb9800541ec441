namespace PRIRONOR.DaVinci.Gui
{
    #region using ...

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using log4net;
    using PRIRONOR.DaVinci.Base.Ioc;

    #endregion


    /// <summary>
    /// The view model of a composite LabX screen which can contain 
    /// a window content that is displayed in the screenn or
    /// a nested view panel - which are both shown to the screen's content area -  
    /// next to a vertical actions menu on the screens left side, 
    /// a large top title area, a list area and a workaction area.
    /// </summary>
    public abstract class LabXContainerScreenContentViewModel<T> : NavigatableViewModel, ILabXWindowViewModel<T>, IScrollAreasProvider where T : ShowContainerScreenRequest
    {
        #region private fields ....

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXContainerScreenContentViewModel<T>));
        private readonly ObservableCollection<LabXButtonBaseViewModel> _leftButtons;

        private readonly string _viewKeyPropertyEditor;
        private readonly string _viewKeyGridEditor;
        private readonly string _viewKeyUserMessage;
        private readonly List<ScrollAreaInfo> _scrollAreas;
        private readonly ScreenKind _screenKind;

        private IScreenInfoService _screenInfoService;
        private LabXPropertyEditorViewModel _propertyEditorViewModel;
        private LabXGridViewModel _gridViewModel;
        private LabXContainerScreenUserMessageViewModel _userMessageViewModel;
        private LabXPagingUpButtonViewModel _leftPagingUpButtonViewModel;
        private LabXPagingDownButtonViewModel _leftPagingDownButtonViewModel;
        private LabXWorkactionAreaViewModel _workactionAreaViewModel;
        private Action _showNestedViewsAction;
        private string _scrollAreaName;
        private bool _isProtocolList;
        private string _windowId;
        private string _titleLeft;
        private string _titleRight;
        private bool _disposed;
        private bool _isContextActive;
        private T _unprocessedMessage;

        #endregion


        #region constructor ...

        /// <summary>
        /// Constructor which sets the navigation info to provide 
        /// automatic navigation of the main content and the nested views.
        /// It also sets the view keys of the nested views and the navigation root.
        /// </summary>
        /// <param name="context">The context of this child.</param>
        /// <param name="navigationRoot">The root of the navigation of this child.</param>
        /// <param name="viewKeyPropertyEditor">The key of this view's property editor sub view.</param>
        /// <param name="viewKeyGridEditor">The key of this view's grid sub view.</param>
        /// <param name="viewKeyUserMessage">The key of this view's message sub view.</param>
        /// <param name="screenKind">The kind of the screen which is used to calculate the size of the viewport of the screen's workaction area.</param>
        protected LabXContainerScreenContentViewModel(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, string viewKeyPropertyEditor, string viewKeyGridEditor, string viewKeyUserMessage, ScreenKind screenKind)
            : base(typeDescriptor, context, navigationRoot)
        {
            // All three view keys are required, because Show and OnLeaveContext use them for
            // ShowView and HideView.
            _viewKeyPropertyEditor = viewKeyPropertyEditor.ThrowIfNullOrEmpty("viewKeyPropertyEditor");
            _viewKeyGridEditor = viewKeyGridEditor.ThrowIfNullOrEmpty("viewKeyGridEditor");
            _viewKeyUserMessage = viewKeyUserMessage.ThrowIfNullOrEmpty("viewKeyUserMessage");
            _screenKind = screenKind;

            // The screen info service is only passed to the workaction area view model and is
            // dropped on dispose.
            _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();

            _leftButtons = new ObservableCollection<LabXButtonBaseViewModel>();
            _scrollAreas = new List<ScrollAreaInfo>();
        }

        #endregion

        #region static constructor ...

        /// <summary>
        /// Registers the properties of the base functionality.
        /// </summary>
        /// <typeparam name="TViewModel">(required) The type of the view model.</typeparam>
        /// <param name="descriptor">(required) The descriptor to register.</param>
        protected static void RegisterContentPropertyMapping<TViewModel>(ITypeDescriptor<TViewModel> descriptor)
            where TViewModel : LabXContainerScreenContentViewModel<T>
        {
            // Maps the bindable properties shared by every subclass. Each subclass calls this from
            // its static constructor with its own descriptor.
            descriptor.ThrowIfNull("descriptor");

            descriptor.MapProperty("TitleLeft", model => model.TitleLeft);
            descriptor.MapProperty("TitleRight", model => model.TitleRight);
            descriptor.MapProperty("LeftPagingUpButton", model => model.LeftPagingUpButton);
            descriptor.MapProperty("LeftPagingDownButton", model => model.LeftPagingDownButton);
            descriptor.MapProperty("LeftButtons", model => model.LeftButtons);
            descriptor.MapProperty("ScrollAreaName", model => model.ScrollAreaName);
            descriptor.MapProperty("WorkactionAreaViewModel", model => model.WorkactionAreaViewModel);
        }
        #endregion

        #region public ...

        /// <summary>Gets or sets the input notifier.</summary>
        /// <value>The input notifier.</value>
        public ILabXInputNotifier InputNotifier { get; set; }

        #region IScrollAreaProvider implementation

        /// <summary>
        /// Gets the scroll areas information.
        /// </summary>
        public IEnumerable<ScrollAreaInfo> ScrollAreas
        {
            get
            {
                // Rebuilt on every read into one shared list. The instance returned is the same
                // each time and changes on the next read. The first entry is always this screen's
                // own left-button area, which is vertical.
                _scrollAreas.Clear();
                _scrollAreas.Add(new ScrollAreaInfo(ScrollAreaName, Orientation.Vertical));
                if (_propertyEditorViewModel != null)
                {
                    _scrollAreas.AddRange(_propertyEditorViewModel.ScrollAreas);
                }

                if (_gridViewModel != null)
                {
                    _scrollAreas.AddRange(_gridViewModel.ScrollAreas);
                }

                if (_userMessageViewModel != null)
                {
                    _scrollAreas.AddRange(_userMessageViewModel.ScrollAreas);
                }

                return _scrollAreas;
            }
        }

        #endregion  

        /// <summary>Gets or sets the name of the scroll area.</summary>
        /// <value>The name of the scroll area.</value>
        public string ScrollAreaName
        {
            get
            {
                return _scrollAreaName;
            }

            set
            {
                if (_scrollAreaName != value)
                {
                    _scrollAreaName = value;

                    OnPropertyChanged("ScrollAreaName");
                }
            }
        }

        /// <summary>
        /// Gets the workaction area view model.
        /// </summary>
        /// <value>The workaction area view model.</value>
        public LabXWorkactionAreaViewModel WorkactionAreaViewModel
        {
            get
            {
                return _workactionAreaViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_workactionAreaViewModel, value))
                {
                    _workactionAreaViewModel = value;
                    OnPropertyChanged("WorkactionAreaViewModel");
                }
            }
        }

        /// <summary>Gets the property editor view model.</summary>
        /// <value>The property editor view model.</value>
        public LabXPropertyEditorViewModel PropertyEditorViewModel
        {
            get
            {
                return _propertyEditorViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_propertyEditorViewModel, value))
                {
                    _propertyEditorViewModel = value;
                    OnPropertyChanged("PropertyEditorViewModel");
                }
            }
        }

        /// <summary>Gets the grid view model.</summary>
        /// <value>The grid view model.</value>
        public LabXGridViewModel GridViewModel
        {
            get
            {
                return _gridViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_gridViewModel, value))
                {
                    _gridViewModel = value;
                    OnPropertyChanged("GridViewModel");
                }
            }
        }

        /// <summary>Gets the user message view model.</summary>
        /// <value>The user message view model.</value>
        public LabXContainerScreenUserMessageViewModel UserMessageViewModel
        {
            get
            {
                return _userMessageViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_userMessageViewModel, value))
                {
                    _userMessageViewModel = value;
                    OnPropertyChanged("UserMessageViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the area that contains the title area of the LabX container screen (left).
        /// </summary>
        public string TitleLeft
        {
            get
            {
                return _titleLeft;
            }

            private set
            {
                if (_titleLeft != value)
                {
                    _titleLeft = value;
                    OnPropertyChanged("TitleLeft");
                }
            }
        }

        /// <summary>
        /// Gets the area that contains the title area of the LabX container screen (right).
        /// </summary>
        public string TitleRight
        {
            get
            {
                return _titleRight;
            }

            private set
            {
                if (_titleRight != value)
                {
                    _titleRight = value;
                    OnPropertyChanged("TitleRight");
                }
            }
        }

        /// <summary>
        /// Gets the area that contains the up paging button.
        /// </summary>
        public LabXPagingUpButtonViewModel LeftPagingUpButton
        {
            get
            {
                return _leftPagingUpButtonViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_leftPagingUpButtonViewModel, value))
                {
                    _leftPagingUpButtonViewModel = value;
                    OnPropertyChanged("LeftPagingUpButton");
                }
            }
        }

        /// <summary>
        /// Gets the area that contains the list.
        /// </summary>
        public ObservableCollection<LabXButtonBaseViewModel> LeftButtons
        {
            get
            {
                return _leftButtons;
            }
        }

        /// <summary>
        /// Gets the area that contains the down paging button.
        /// </summary>
        public LabXPagingDownButtonViewModel LeftPagingDownButton
        {
            get
            {
                return _leftPagingDownButtonViewModel;
            }

            private set
            {
                if (!ReferenceEquals(_leftPagingDownButtonViewModel, value))
                {
                    _leftPagingDownButtonViewModel = value;
                    OnPropertyChanged("LeftPagingDownButton");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance a container view is it.
        /// </summary>
        public bool IsProtocolList
        {
            get
            {
                return _isProtocolList;
            }

            set
            {
                if (_isProtocolList != value)
                {
                    _isProtocolList = value;
                    OnPropertyChanged("IsProtocolList");
                }
            }
        }


        /// <summary>
        /// Clears this view model (and its nested view models)
        /// to get them back to a clean state.
        /// </summary>
        public void Clear()
        {
            if (WorkactionAreaViewModel != null)
            {
                WorkactionAreaViewModel.Buttons.Clear(clearCommands: true);
            }
            if (PropertyEditorViewModel != null)
            {
                PropertyEditorViewModel.Clear();
            }
            if (GridViewModel != null)
            {
                GridViewModel.Clear();
            }
            if (UserMessageViewModel != null)
            {
                UserMessageViewModel.Clear();
            }

            _titleLeft = string.Empty;
            _titleRight = string.Empty;
            LeftButtons.Clear(clearCommands: true);
        }

        /// <summary>
        /// Updates this view model.
        /// </summary>
        /// <param name="message">The message to update.</param>
        public virtual void Update(T message)
        {
            message.ThrowIfNull("message");

            // Sometimes this update gets called before ShowScreenRequest, so we delay the processing in that case.
            if (!_isContextActive)
            {
                _unprocessedMessage = message;
                return;
            }

            // Reset first, so the replay from OnEnterContext is not stored again and cannot be
            // replayed twice.
            _unprocessedMessage = null;

            _windowId = message.WindowId;
            // Reset so that Show does nothing when this message has no content. A content branch
            // in UpdateContent sets it again.
            _showNestedViewsAction = null;

            TitleLeft = message.TitleLeft;
            TitleRight = message.TitleRight;

            // Paging buttons from the previous update are taken out first. This leaves LeftButtons
            // lined up with message.LeftButtons, so the update helper and the selection index
            // below see the same positions. UpdateLeftPagingButtons adds the paging buttons back
            // afterwards.
            for (int i = 0; i < LeftButtons.Count; ++i)
            {
                if ((LeftButtons[i] is LabXPagingUpButtonViewModel) ||
                    (LeftButtons[i] is LabXPagingDownButtonViewModel))
                {
                    LeftButtons.RemoveAt(i);
                }
            }

            LabXButtonViewModelUpdateHelper.UpdateContainerScreenButtonViewModels(LeftButtons,
                message.LeftButtons.WhenNotNull(x => x.ToArray()),
                HandleInputData);

            // The index i counts positions before the paging buttons are inserted. It therefore
            // matches SelectedLeftButtonIndex in the message. A negative or out-of-range index
            // leaves every button unselected.
            LeftButtons.DoForEach(
                (x, i) => x.SetIsSelectedWithoutNotification(message.SelectedLeftButtonIndex == i));

            // Must run after the selection step, because it inserts the up button at index 0 and
            // shifts all positions by one.
            UpdateLeftPagingButtons(message.LeftPagingButtons);

            // Index 0 holds the paging-up button whenever that button is shown. In that case this
            // is false.
            IsProtocolList = LeftButtons.Count > 0 && LeftButtons[0] is LabXContainerScreenListButtonViewModel;

            // Never null here: Update only gets past the context check after OnEnterContext, which
            // creates this view model.
            WorkactionAreaViewModel.Update(message.BottomButtons);

            // With no content, the nested view models keep their previous state and Show shows no
            // nested view.
            if (message.Content == null)
            {
                return;
            }

            // Collects the scroll positions to restore. In Default mode every known area starts at
            // 0. In Override mode the positions come from the host's visual state. UpdateContent
            // later adds any area still missing at position 0.
            var list = new System.Collections.ObjectModel.Collection<ScrollInfo>();

            if (message.VisualStateSettings != null)
            {
                switch (message.VisualStateSettings.VisualStateMode)
                {
                    case VisualStateMode.Default:
                        // The first time a content kind arrives, its nested view model does not
                        // exist yet. Its areas are added by the UpdateScrollInfos call in
                        // UpdateContent.
                        UpdateScrollInfos(list);
                        break;

                    case VisualStateMode.Override:
                        if (message.VisualStateSettings.VisualState != null)
                        {
                            try
                            {
                                // A badly formatted visual state is logged and not rethrown. Any
                                // entries read before the failure stay in the list, and the rest
                                // are filled with 0 later.
                                message.VisualStateSettings.VisualState.RetrieveScrollInfo(list);
                            }
                            catch (ArgumentException)
                            {
                                Logger.ErrorFormat(
                                    CultureInfo.InvariantCulture, "The {0} parameter has a wrong format!", "VisualState");
                            }
                        }
                        break;
                }
            }

            UpdateContent(message, list);
        }

        /// <summary>
        /// This method gets called when the view gets initially shown.
        /// Used to show nested views.
        /// </summary>
        /// <param name="navigationTicket">The current navigation-ticket which contains details about the navigation.</param>
        public virtual void Show(NavigationTicket navigationTicket)
        {
            if (_showNestedViewsAction != null)
                _showNestedViewsAction();
        }

        /// <summary>
        /// Left, paging and workaction buttons send with forceSend false. The property editor
        /// passes the flag from each input instead.
        /// </summary>
        private bool HandleInputData(LabXElementInputData inputData)
        {
            return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), forceSend: false);
        }

        private void UpdateContent(T message, ICollection<ScrollInfo> list)
        {
            var windowContent = message.Content;

            var propertyEditor = windowContent as LabXPropertyEditor;
            if (propertyEditor != null)
            {
                if (PropertyEditorViewModel == null)
                {
                    // The scroll area name is fixed when the nested view model is first created.
                    // Later messages for another fly-in reuse that same name.
                    var scrollAreaName = GetScrollAreaName(message, "PropertyEditorScrollArea");
                    PropertyEditorViewModel = new LabXPropertyEditorViewModel(
                        inputData => InputNotifier.SendInputNotification(inputData.CreateInputNotification(this._windowId), inputData.ForceSend), scrollAreaName, false);
                }

                PropertyEditorViewModel.Update(propertyEditor);

                UpdateScrollInfos(list);

                // Saved scroll positions are restored only when FocusIndex is negative. With a
                // focus index of zero or more, only the view is shown.
                if (propertyEditor.FocusIndex < 0)
                {
                    _showNestedViewsAction =
                        () => 
                        {
                            ShowView(_viewKeyPropertyEditor, new NavigationTicket());

                            // Runs inside Show, after ShowView, so the nested view exists when
                            // positions are applied. The lambda captures this message's list, and
                            // Show applies those positions.
                            this.UpdateScrollPositions(list.ToArray(), Logger);
                        };        
                }
                else 
                {
                    _showNestedViewsAction = () => ShowView(_viewKeyPropertyEditor, new NavigationTicket());
                }

                return;
            }

            var grid = windowContent as LabXGrid;
            if (grid != null)
            {
                if (GridViewModel == null)
                {
                    var scrollAreaName = GetScrollAreaName(message, "GridScrollArea");
                    GridViewModel = new LabXGridViewModel(HandleInputData, ButtonGroup.Info, scrollAreaName, LabXGridHost.ContainerScreenContent);
                }

                GridViewModel.Update(grid);

                UpdateScrollInfos(list);

                _showNestedViewsAction =
                        () =>
                        {
                            ShowView(_viewKeyGridEditor, new NavigationTicket());

                            this.UpdateScrollPositions(list.ToArray(), Logger);
                        };     

                return;
            }

            var userMessage = windowContent as LabXUserMessage;
            if (userMessage != null)
            {
                if (UserMessageViewModel == null)
                {
                    var scrollAreaName = GetScrollAreaName(message, "UserMessageScrollArea");
                    UserMessageViewModel = new LabXContainerScreenUserMessageViewModel(scrollAreaName);
                }

                UserMessageViewModel.Update(userMessage);

                UpdateScrollInfos(list);

                _showNestedViewsAction =
                        () =>
                        {
                            ShowView(_viewKeyUserMessage, new NavigationTicket());

                            this.UpdateScrollPositions(list.ToArray(), Logger);
                        };     

                return;
            }

            // Unknown content types throw. Titles, buttons and workaction buttons have already
            // been updated by then.
            throw new InvalidOperationException("Cannot show content in container view model: " + windowContent.GetType().Name);
        }

        /// <summary>
        /// Example: an UpdateTopOrRightFlyInScreenRequest with FlyInHandle.Top and suffix
        /// "GridScrollArea" gives "LabXTopFlyInContainerScreenGridScrollArea". Any other message
        /// gives "LabXContainerScreenGridScrollArea".
        /// </summary>
        private static string GetScrollAreaName(T message, string suffix)
        {
            var scrollAreaName = "LabXContainerScreen";

            var updateMessage = message as UpdateTopOrRightFlyInScreenRequest;
            if (updateMessage != null)
            {
                if (updateMessage.FlyInHandle == FlyInHandle.Top)
                {
                    scrollAreaName = "LabXTopFlyInContainerScreen";
                }
                else if (updateMessage.FlyInHandle == FlyInHandle.Right)
                {
                    scrollAreaName = "LabXRightFlyInContainerScreen";
                }
            }

            return scrollAreaName + suffix;
        }

        private void UpdateScrollInfos(ICollection<ScrollInfo> list)
        {
            foreach (var scrollAreaInfo in ScrollAreas)
            {
                // Matching is by name, so entries already in the list keep their scroll positions
                // and each name is added at most once.
                if (!list.Any(item => item.Name == scrollAreaInfo.Name))
                {
                    list.Add(
                        new ScrollInfo
                            {
                                Name = scrollAreaInfo.Name,
                                Orientation = scrollAreaInfo.Orientation,
                                ScrollPosition = 0
                            });
                }
            }
        }

        private void UpdateLeftPagingButtons(IList<LabXButton> leftPagingButtons)
        {
            // Paging buttons might be null e.g. in the test app
            if (LeftPagingUpButton == null || LeftPagingDownButton == null)
            {
                return;
            }

            // A null or empty list blanks both buttons and keeps them out of LeftButtons.
            if (leftPagingButtons == null || leftPagingButtons.Count == 0)
            {
                LeftPagingUpButton.IsBlank = true;
                LeftPagingDownButton.IsBlank = true;
            }
            else
            {
                // Only zero or two entries are accepted: index 0 is up, index 1 is down. Any other
                // count throws after the left buttons have already been updated.
                if (leftPagingButtons.Count != 2)
                {
                    throw new ArgumentException("Expecting two left paging buttons", "leftPagingButtons");
                }

                LeftPagingUpButton.Update(leftPagingButtons[0], HandleInputData, null);
                if (!LeftPagingUpButton.IsBlank)
                {
                    // A shown up button goes first and a shown down button goes last. This is the
                    // layout that the removal loop in Update expects to undo.
                    LeftButtons.Insert(0, LeftPagingUpButton);
                }
                LeftPagingDownButton.Update(leftPagingButtons[1], HandleInputData, null);
                if (!LeftPagingDownButton.IsBlank)
                {
                    LeftButtons.Add(LeftPagingDownButton);
                }
            }
        }
        
        /// <summary>
        /// Creates the reply reporting back the current state of the navigatable child instance.
        /// </summary>
        /// <returns>The reply for this navigatable child, usually used to detect changes in the device state.</returns>
        public virtual ShowLabXWindowReply CreateReply()
        {
            // Carries the window id of the last processed Update, or null before any update. The
            // host uses it together with the current scroll positions.
            var windowReply = new ShowLabXWindowReply { PreviousWindowId = _windowId };
            windowReply.AddScrollInfos(this, Logger);

            return windowReply;
        }

        /// <summary>This method gets called whenever the view model is about to enter its navigation context.</summary>  
        /// <param name="navigationTicket">The current navigation-ticket which contains details about the navigation.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // After ReleaseResources these are null again, so a repeated enter creates new
            // instances. The nested content view models are recreated only when the next content
            // arrives.
            if (WorkactionAreaViewModel == null)
            {
                WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(
                    _screenInfoService, _screenKind, HandleInputData);
            }
            
            if (LeftPagingUpButton == null)
            {
                // Start as NotDisplayed. They are shown only once the host sends paging buttons.
                LeftPagingUpButton = new LabXPagingUpButtonViewModel(0, ButtonGroup.NotDisplayed);
            }
            
            if (LeftPagingDownButton == null)
            {
                LeftPagingDownButton = new LabXPagingDownButtonViewModel(1, ButtonGroup.NotDisplayed);
            }

            // Set before the replay so that Update processes the stored message instead of storing
            // it again.
            _isContextActive = true;

            if (_unprocessedMessage != null)
            {
                Update(_unprocessedMessage);
            }
        }

        /// <summary>This method gets called whenever the view model is about to leave its navigation context.</summary>
        /// <param name="navigationTicket">The current navigation-ticket which contains details about the navigation.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // All three nested views are hidden, whichever one was shown, because a screen
            // switches between content kinds.
            HideView(_viewKeyPropertyEditor);
            HideView(_viewKeyGridEditor);
            HideView(_viewKeyUserMessage);

            ReleaseResources();
            // From here on, updates are stored again until the next OnEnterContext.
            _isContextActive = false;
        }

        /// <summary>
        /// Disposes this instance and all associated / child view models.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether this instance shall be disposed or not.
        /// If set to false, the call will be ignored.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guards against releasing twice. The base Dispose is still called every time.
                if (!_disposed)
                {
                    ReleaseResources();

                    LeftButtons.Dispose();

                    _screenInfoService = null;

                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region private methods ...

        private void ReleaseResources()
        {
            // Clears content before disposal, so button commands are removed while the objects are
            // still alive.
            Clear();

            if (WorkactionAreaViewModel != null)
            {
                // Each property is set to null before the old object is disposed. Bindings are
                // notified and let go of the object before it becomes unusable.
                var workactionAreaViewModel = WorkactionAreaViewModel;
                WorkactionAreaViewModel = null;
                workactionAreaViewModel.Dispose();
            }

            if (PropertyEditorViewModel != null)
            {
                var propertyEditorViewModel = PropertyEditorViewModel;
                PropertyEditorViewModel = null;
                propertyEditorViewModel.Dispose();
            }

            if (GridViewModel != null)
            {
                var gridViewModel = GridViewModel;
                GridViewModel = null;
                gridViewModel.Dispose();
            }

            if (UserMessageViewModel != null)
            {
                var userMessageViewModel = UserMessageViewModel;
                UserMessageViewModel = null;
                userMessageViewModel.Dispose();
            }

            if (LeftPagingUpButton != null)
            {
                var leftPagingUpButton = LeftPagingUpButton;
                LeftPagingUpButton = null;
                leftPagingUpButton.Dispose();
            }

            if (LeftPagingDownButton != null)
            {
                var leftPagingDownButton = LeftPagingDownButton;
                LeftPagingDownButton = null;
                leftPagingDownButton.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// The view model of a composite LabX screen which can contain 
    /// a window content that is displayed in the screenn or
    /// a nested view panel - which are both shown to the screen's content area -  
    /// next to a vertical actions menu on the screens left side, 
    /// a large top title area, a list area and a workaction area.
    /// </summary>
    public class LabXContainerScreenViewModel : LabXContainerScreenContentViewModel<ShowContainerScreenRequest>
    {
        #region type information

        private static readonly ITypeDescriptor<LabXContainerScreenViewModel> TypeDescriptor;

        static LabXContainerScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXContainerScreenViewModel>();

            RegisterContentPropertyMapping(TypeDescriptor);
        }

        #endregion

        #region constructor ...

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXContainerScreenViewModel" /> class.
        /// </summary>
        /// <param name="context">The context of this child.</param>
        /// <param name="navigationRoot">The root of the navigation of this child.</param>
        public LabXContainerScreenViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot, ViewKeys.LabXContainerScreenPropertyEditor, ViewKeys.LabXContainerScreenGrid, ViewKeys.LabXContainerScreenUserMessage, ScreenKind.FullScreen)
        {
            // This name becomes the first entry of ScrollAreas, which is the vertical area of the
            // left button list.
            ScrollAreaName = "LabXContainerLeftButtonsListBox";
        }

        #endregion

        #region public ...

        /// <summary>
        /// This method gets called when the view gets initially shown.
        /// </summary>
        /// <param name="navigationTicket">The current navigation-ticket which contains details about the navigation.</param>
        public override void Show(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.LabXContainerScreen, navigationTicket);
            base.Show(navigationTicket);
            ShowView(ViewKeys.LabXContainerScreen, navigationTicket);
        }

        /// <summary>This method gets called whenever the view model is about to leave its navigation context.</summary>
        /// <param name="navigationTicket">The current navigation-ticket which contains details about the navigation.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // The base hides the nested views and releases the child view models before the
            // container view itself is hidden.
            base.OnLeaveContext(navigationTicket);

            HideView(ViewKeys.LabXContainerScreen);
        }

        #endregion
    }
}
