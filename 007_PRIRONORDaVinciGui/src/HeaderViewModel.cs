/*
 * Mirrors the state of the header GUI service into bindable properties and forwards the header
 * buttons' commands to that service. OnEnterContext calls Activate, which resolves the service
 * once, subscribes to its PropertyChanged and pulls every value. Each later change event goes
 * through UpdateProperty, which moves the work onto the GUI worker and copies only the named
 * value. The private setters raise change notifications only when a value really changes. Two
 * values are derived here rather than copied: the date/time position visual state and whether the
 * task icon is shown. Deactivate and Dispose unsubscribe from the service again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The header view model.
    /// </summary>
    public class HeaderViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Predefined visual state name.
        /// </summary>
        internal const string DateTimePositionCollapsedVisualState = "RightFlyInCollapsedSystemMessage";

        /// <summary>
        /// Predefined visual state name.
        /// </summary>
        internal const string DateTimePositionHalfOpenedVisualState = "RightFlyInHalfOpenedSystemMessage";

        /// <summary>
        /// Predefined visual state name.
        /// </summary>
        internal const string DateTimePositionCollapsedNoSystemMessageVisualState = "RightFlyInCollapsedNoSystemMessage";

        /// <summary>
        /// Predefined visual state name.
        /// </summary>
        internal const string DateTimePositionHalfOpenedNoSystemMessageVisualState = "RightFlyInHalfOpenedNoSystemMessage";

        /// <summary>
        /// Static field initializers run before the static constructor body, so this descriptor
        /// exists when MapProperties and MapCommands fill it in. The same filled descriptor is then
        /// handed to the base constructor for every instance.
        /// </summary>
        private static readonly ITypeDescriptor<HeaderViewModel> TypeDescriptor = GetTypeDescriptor<HeaderViewModel>();

        /// <summary>
        /// Set in the constructor and cleared in Dispose. It is volatile so that a task queued
        /// before Dispose reads the current value when it runs on the GUI thread and skips its
        /// update once the value is null.
        /// </summary>
        private volatile IWorker _guiWorker;
        /// <summary>
        /// Null until Activate and again after ReleaseResources; a non-null value means this
        /// instance is subscribed to the service's PropertyChanged. The command handlers use it
        /// without a null check, so they rely on the view model being active.
        /// </summary>
        private IHeaderGuiService _headerGuiService;

        /// <summary>
        /// Backing fields for the bound properties. They are written only through the private
        /// setters, which UpdateProperty calls.
        /// </summary>
        private string _line1;
        private string _line2;
        private bool _isTwoLineLayout;
        private bool _isBalanceInLevel;
        private int _systemMessageCount;
        private string _dateOverlayVisualState;
        private bool _isTopFlyInCollapsed;
        private bool _isRightFlyInCollapsed;
        private string _taskState;
        private string _taskStateIconPath;
        private bool _isTaskStateIconShown;
        /// <summary>
        /// Holds one of the four DateTimePosition constants, chosen by
        /// UpdateDateTimePositionVisualState.
        /// </summary>
        private string _dateTimePositionVisualState;
        private string _systemMessageVisualState;
        private string _dateNow;

        /// <summary>
        /// Only suppresses the StyleCop naming rule for the field below.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Predefined name.")]
        private string _amPm;

        private string _timeNowWithoutAmPm;
        /// <summary>
        /// Makes the release in Dispose run at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Gets or sets a value indicating whether the inclinometer command should be enabled or disabled. Used during startup.
        /// </summary>
        public bool IsEnabledInclinometerCommand { get; set; }

        /// <summary>
        /// Runs once per type before the first instance is created, so the bindable names are
        /// registered before any binding is set up.
        /// </summary>
        static HeaderViewModel()
        {
           MapProperties(TypeDescriptor);
           MapCommands(TypeDescriptor);
        }

        /// <summary>
        /// Registers each bindable name with a getter. Each name matches the string its setter
        /// passes to OnPropertyChanged, so keep both identical when renaming.
        /// </summary>
        private static void MapProperties<T>(ITypeDescriptor<T> typeDescriptor) where T : HeaderViewModel
        {
            typeDescriptor.MapProperty<string>("Line1", (vm) => vm.Line1);
            typeDescriptor.MapProperty<string>("Line2", (vm) => vm.Line2);
            typeDescriptor.MapProperty<bool>("IsTwoLineLayout", (vm) => vm.IsTwoLineLayout);
            typeDescriptor.MapProperty<bool>("IsBalanceInLevel", (vm) => vm.IsBalanceInLevel);
            typeDescriptor.MapProperty<string>("TaskState", (vm) => vm.TaskState);
            typeDescriptor.MapProperty<int>("SystemMessageCount", (vm) => vm.SystemMessageCount);
            typeDescriptor.MapProperty<string>("SystemMessageVisualState", (vm) => vm.SystemMessageVisualState);
            typeDescriptor.MapProperty<string>("DateTimePositionVisualState", (vm) => vm.DateTimePositionVisualState);
            typeDescriptor.MapProperty<string>("DateOverlayVisualState", (vm) => vm.DateOverlayVisualState);
            typeDescriptor.MapProperty<bool>("IsTopFlyInCollapsed", (vm) => vm.IsTopFlyInCollapsed);
            typeDescriptor.MapProperty<bool>("IsRightFlyInCollapsed", (vm) => vm.IsRightFlyInCollapsed);
            typeDescriptor.MapProperty<string>("TaskStateIconPath", (vm) => vm.TaskStateIconPath);
            typeDescriptor.MapProperty<bool>("IsTaskStateIconShown", (vm) => vm.IsTaskStateIconShown);
            typeDescriptor.MapProperty<string>("AmPm", (vm) => vm.AmPm);
            // These two map onto the static TypeDescriptor field rather than the typeDescriptor
            // argument, and the string type is inferred from the getter. The static constructor
            // passes that same field, so the result is the same.
            TypeDescriptor.MapProperty("DateNow", (vm) => vm.DateNow);
            TypeDescriptor.MapProperty("TimeNowWithoutAmPm", (vm) => vm.TimeNowWithoutAmPm);
        }

        /// <summary>
        /// Commands are registered like read-only properties of type ICommand. Their getters return
        /// the RelayCommand instances created in the instance constructor.
        /// </summary>
        private static void MapCommands<T>(ITypeDescriptor<T> typeDescriptor) where T : HeaderViewModel
        {
            typeDescriptor.MapProperty<ICommand>("InclinometerCommand", (vm) => vm.InclinometerCommand);
            typeDescriptor.MapProperty<ICommand>("ShowDateOverlayCommand", (vm) => vm.ShowDateOverlayCommand);
            typeDescriptor.MapProperty<ICommand>("ShowSystemMessagesCommand", (vm) => vm.ShowSystemMessagesCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderViewModel"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public HeaderViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Only the GUI worker is resolved here, by the key "GuiWorker"; UpdateProperty needs
            // it to marshal onto the GUI thread. The header service is resolved later, in
            // Activate.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            // The commands are created before any binding reads them. Each handler forwards to
            // _headerGuiService, which is only set after Activate.
            InclinometerCommand = new RelayCommand(HandleInclinometerCommand);
            ShowDateOverlayCommand = new RelayCommand(HandleShowDateOverlayCommand);
            ShowSystemMessagesCommand = new RelayCommand(HandleShowSystemMessagesCommand);
            // The flag is not passed to the RelayCommand. HandleInclinometerCommand checks it each
            // time the command runs.
            IsEnabledInclinometerCommand = true;
        }

        /// <summary>
        /// Resolves and subscribes only while _headerGuiService is null, so entering the context
        /// again without Deactivate does not add a second handler. After ReleaseResources, the next
        /// call resolves the service again. A full refresh follows either way, so the view starts
        /// in sync even if no change event arrives.
        /// </summary>
        private void Activate()
        {
            if (_headerGuiService == null)
            {
                _headerGuiService = ServiceLocator.Default.GetInstance<IHeaderGuiService>();
                _headerGuiService.PropertyChanged += OnHeaderGuiServiceOnPropertyChanged;
            }

            UpdateAllProperties();
        }

        /// <summary>
        /// Notification from the framework the view model has to respond to.
        /// </summary>
        public void Deactivate()
        {
            // Only drops the service subscription. The GUI worker stays, so a later OnEnterContext
            // can activate this instance again.
            ReleaseResources();
        }

        ///<summary>
        /// The first line.
        ///</summary>
        public string Line1
        {
            get
            {
                return _line1;
            }

            // Private: only UpdateProperty writes the copied header values.
            private set
            {
                // String == compares by value, so assigning an equal string raises no
                // notification. The other setters follow the same pattern.
                if (_line1 == value)
                {
                    return;
                }

                _line1 = value;
                OnPropertyChanged("Line1");
            }
        }

        ///<summary>
        /// The second line.
        ///</summary>
        public string Line2
        {
            get
            {
                return _line2;
            }

            private set
            {
                if (_line2 == value)
                {
                    return;
                }

                _line2 = value;
                OnPropertyChanged("Line2");
            }
        }

        /// <summary>
        /// Flag, that indicates whether the layout for the text to be shown is for one or two lines.
        /// </summary>
        public bool IsTwoLineLayout
        {
            get
            {
                return _isTwoLineLayout;
            }

            private set
            {
                if (_isTwoLineLayout == value)
                {
                    return;
                }

                _isTwoLineLayout = value;
                OnPropertyChanged("IsTwoLineLayout");
            }
        }

        /// <summary>
        /// Flag, that indicates whether the sample carrier is in level.
        /// </summary>
        public bool IsBalanceInLevel
        {
            get
            {
                return _isBalanceInLevel;
            }

            private set
            {
                if (_isBalanceInLevel == value)
                {
                    return;
                }

                _isBalanceInLevel = value;
                OnPropertyChanged("IsBalanceInLevel");
            }
        }

        ///<summary>
        /// The number of the pending system messages.
        ///</summary>
        public int SystemMessageCount
        {
            get
            {
                return _systemMessageCount;
            }

            private set
            {
                if (_systemMessageCount == value)
                {
                    return;
                }

                _systemMessageCount = value;
                OnPropertyChanged("SystemMessageCount");
            }
        }

        /// <summary>
        /// The state, that the system message is currently in in regard to density - Visible or Hidden.
        /// </summary>
        public string SystemMessageVisualState
        {
            get
            {
                return _systemMessageVisualState;
            }

            private set
            {
                if (_systemMessageVisualState == value)
                {
                    return;
                }

                _systemMessageVisualState = value;
                OnPropertyChanged("SystemMessageVisualState");
            }
        }

        /// <summary>
        /// The state, that the date and time is currently in in regard to position - Collapsed,HalfOpened, Collapsed_SystemMessage, HalfOpened_SystemMessage.
        /// </summary>
        public string DateTimePositionVisualState
        {
            get
            {
                return _dateTimePositionVisualState;
            }

            private set
            {
                if (_dateTimePositionVisualState == value)
                {
                    return;
                }

                _dateTimePositionVisualState = value;
                OnPropertyChanged("DateTimePositionVisualState");
            }
        }

        /// <summary>
        /// The state, that the date overlay is currently in - Visible or Hidden.
        /// </summary>
        public string DateOverlayVisualState
        {
            get
            {
                return _dateOverlayVisualState;
            }

            private set
            {
                if (_dateOverlayVisualState == value)
                {
                    return;
                }

                _dateOverlayVisualState = value;
                OnPropertyChanged("DateOverlayVisualState");
            }
        }

        /// <summary>
        /// Indicator whether the top flying panel should be in it's collapsed state.
        /// </summary>
        public bool IsTopFlyInCollapsed
        {
            get
            {
                return _isTopFlyInCollapsed;
            }

            private set
            {
                if (_isTopFlyInCollapsed == value)
                {
                    return;
                }

                _isTopFlyInCollapsed = value;
                OnPropertyChanged("IsTopFlyInCollapsed");
            }
        }

        /// <summary>
        /// Indicator whether the right flying panel should be in it's collapsed state.
        /// </summary>
        public bool IsRightFlyInCollapsed
        {
            get
            {
                return _isRightFlyInCollapsed;
            }

            private set
            {
                if (_isRightFlyInCollapsed == value)
                {
                    return;
                }

                _isRightFlyInCollapsed = value;
                OnPropertyChanged("IsRightFlyInCollapsed");
            }
        }

        /// <summary>
        /// The task state.
        /// </summary>
        public string TaskState
        {
            get
            {
                return _taskState;
            }

            private set
            {
                if (_taskState == value)
                {
                    return;
                }

                _taskState = value;
                OnPropertyChanged("TaskState");
            }
        }

        /// <summary>
        /// The path to the corresponding task state icon.
        /// </summary>
        public string TaskStateIconPath
        {
            get
            {
                return _taskStateIconPath;
            }

            private set
            {
                if (_taskStateIconPath == value)
                {
                    return;
                }

                _taskStateIconPath = value;
                OnPropertyChanged("TaskStateIconPath");
            }
        }

        /// <summary>
        /// Visibility of the task state icon.
        /// </summary>
        public bool IsTaskStateIconShown
        {
            get
            {
                return _isTaskStateIconShown;
            }

            private set
            {
                if (_isTaskStateIconShown == value)
                {
                    return;
                }

                _isTaskStateIconShown = value;
                OnPropertyChanged("IsTaskStateIconShown");
            }
        }

        ///<summary>
        /// The current date.
        ///</summary>
        public string DateNow
        {
            get
            {
                return _dateNow;
            }

            private set
            {
                if (_dateNow == value)
                {
                    return;
                }

                _dateNow = value;
                OnPropertyChanged("DateNow");
            }
        }

        ///<summary>
        /// The current time.
        ///</summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        public string TimeNowWithoutAmPm
        {
            get
            {
                return _timeNowWithoutAmPm;
            }

            private set
            {
                if (_timeNowWithoutAmPm == value)
                {
                    return;
                }

                _timeNowWithoutAmPm = value;
                OnPropertyChanged("TimeNowWithoutAmPm");
            }
        }

        /// <summary>
        /// AM or PM.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pm")]
        public string AmPm
        {
            get
            {
                return _amPm;
            }

            private set
            {
                if (_amPm == value)
                {
                    return;
                }

                _amPm = value;
                OnPropertyChanged("AmPm");
            }
        }

        /// <summary>
        /// Defines the command, which is called, when the inclinometer button is pressed.
        /// </summary>
        public ICommand InclinometerCommand { get; private set; }

        /// <summary>
        /// Defines the command, which is called, when the system message button is pressed.
        /// </summary>
        public ICommand ShowSystemMessagesCommand { get; private set; }

        /// <summary>
        /// Defines the command, which is called, when the date overlay button is pressed.
        /// </summary>
        public ICommand ShowDateOverlayCommand { get; private set; }

        /// <summary>
        /// When the flag is false, the button press is silently ignored.
        /// </summary>
        private void HandleInclinometerCommand()
        {
            if (IsEnabledInclinometerCommand)
            {
                _headerGuiService.ShowInclinometerWizard();
            }
        }

        private void HandleShowDateOverlayCommand()
        {
            _headerGuiService.ShowDateOverlay();
        }

        private void HandleShowSystemMessagesCommand()
        {
            _headerGuiService.ShowSystemMessages();
        }

        /// <summary>
        /// The service may raise this on any thread. Marshalling to the GUI thread is left to
        /// UpdateProperty.
        /// </summary>
        private void OnHeaderGuiServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            UpdateProperty(args.PropertyName);
        }

        private void UpdateAllProperties()
        {
            // An empty name makes UpdateProperty copy every value.
            UpdateProperty(string.Empty);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void UpdateProperty(string propertyName)
        {
            // If the caller is not on the GUI worker's thread, the same name is queued via DoTask
            // and this call returns. All setters, and so all change notifications, then run on the
            // GUI thread.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() =>
                {
                    // Deactivate or Dispose may have cleared these fields between queuing and
                    // running the task. For example, a background change event followed by Dispose
                    // leaves _guiWorker null, so the queued update does nothing.
                    if (_guiWorker != null && _headerGuiService != null)
                    {
                        UpdateProperty(propertyName);
                    }
                });
                return;
            }

            // A null or empty name means refresh everything. UpdateAllProperties passes
            // string.Empty, and a service event with a null or empty PropertyName also triggers a
            // full refresh.
            var updateAll = string.IsNullOrEmpty(propertyName);

            // Names are compared with ordinal, case-sensitive Equals against the service's
            // property names. These match this class's names except SystemMessageState and
            // DateOverlayState, which feed the *VisualState properties.
            if (updateAll || propertyName.Equals("Line1"))
            {
                Line1 = _headerGuiService.Line1;
            }

            if (updateAll || propertyName.Equals("Line2"))
            {
                Line2 = _headerGuiService.Line2;
            }

            if (updateAll || propertyName.Equals("IsTwoLineLayout"))
            {
                IsTwoLineLayout = _headerGuiService.IsTwoLineLayout;
            }

            if (updateAll || propertyName.Equals("IsBalanceInLevel"))
            {
                IsBalanceInLevel = _headerGuiService.IsBalanceInLevel;
            }

            if (updateAll || propertyName.Equals("SystemMessageCount"))
            {
                SystemMessageCount = _headerGuiService.SystemMessageCount;
            }

            // Enum ToString yields the member name, for example "NoMessage", which is used
            // directly as the visual state name. The position state depends on it, so it is
            // recomputed here.
            if (updateAll || propertyName.Equals("SystemMessageState"))
            {
                SystemMessageVisualState = _headerGuiService.SystemMessageState.ToString();
                // On a full refresh this runs before IsRightFlyInCollapsed is copied, so it may
                // use the old collapse flag. The IsRightFlyInCollapsed block below recomputes it
                // with the new value.
                UpdateDateTimePositionVisualState();
            }

            if (updateAll || propertyName.Equals("DateOverlayState"))
            {
                // The position of the datetimeposition is changed and it is collapsed.
                if (_headerGuiService.DateOverlayState == DateOverlayState.Visible)
                {
                    // When the service reports Visible, the state is first set to Hidden and then
                    // to Visible. If it was already "Visible", this raises two notifications,
                    // Hidden then Visible, so the view plays the show transition again. If it was
                    // "Hidden", the first assignment is a no-op.
                    DateOverlayVisualState = DateOverlayState.Hidden.ToString();
                }

                DateOverlayVisualState = _headerGuiService.DateOverlayState.ToString();
            }

            if (updateAll || propertyName.Equals("IsTopFlyInCollapsed"))
            {
                IsTopFlyInCollapsed = _headerGuiService.IsTopFlyInCollapsed;
            }

            if (updateAll || propertyName.Equals("IsRightFlyInCollapsed"))
            {
                // On a full refresh this block runs after the DateOverlayState block, so the
                // overlay always ends as "Hidden" even when the service reports Visible.
                IsRightFlyInCollapsed = _headerGuiService.IsRightFlyInCollapsed;

                // The main window width increas and decreas but the app state (Fly-IN - Collapsed or Hidden system message) are the same. The position of the datetimeposition must be updated.
                UpdateDateTimePositionVisualState();

                // The main window width increas and decreas. It is possible the date overlay to still be visible.
                DateOverlayVisualState = DateOverlayState.Hidden.ToString();
            }

            if (updateAll || propertyName.Equals("TaskState"))
            {
                TaskState = _headerGuiService.TaskState;
            }

            if (updateAll || propertyName.Equals("TaskStateIconPath"))
            {
                TaskStateIconPath = _headerGuiService.TaskStateIconPath;
                // Derived rather than copied: a null or empty path gives false, so "" hides the
                // icon and any non-empty path shows it.
                IsTaskStateIconShown = !string.IsNullOrEmpty(TaskStateIconPath);
            }

            if (updateAll || propertyName.Equals("DateNow"))
            {
                DateNow = _headerGuiService.DateNow;
            }

            if (updateAll || propertyName.Equals("TimeNowWithoutAmPm"))
            {
                TimeNowWithoutAmPm = _headerGuiService.TimeNowWithoutAmPm;
            }

            if (updateAll || propertyName.Equals("AmPm"))
            {
                AmPm = _headerGuiService.AmPm;
            }
        }

        /// <summary>
        /// Reads this view model's own properties, not the service, so SystemMessageVisualState and
        /// IsRightFlyInCollapsed must be updated first. Any value other than "NoMessage", including
        /// null before the first update, selects the with-message variants. For example,
        /// "NoMessage" with the panel not collapsed gives
        /// DateTimePositionHalfOpenedNoSystemMessageVisualState.
        /// </summary>
        private void UpdateDateTimePositionVisualState()
        {
            if (SystemMessageVisualState != SystemMessageState.NoMessage.ToString())
            {
                DateTimePositionVisualState = IsRightFlyInCollapsed ? DateTimePositionCollapsedVisualState : DateTimePositionHalfOpenedVisualState;
            }
            else
            {
                DateTimePositionVisualState = IsRightFlyInCollapsed ? DateTimePositionCollapsedNoSystemMessageVisualState : DateTimePositionHalfOpenedNoSystemMessageVisualState;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        ///  <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed-disposal path releases anything, and only once. Nulling _guiWorker
            // makes tasks already queued by UpdateProperty skip their work. base.Dispose runs on
            // every call.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
                _guiWorker = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Unsubscribes before clearing the field, so the service no longer holds this instance
        /// through the handler. A second call does nothing.
        /// </summary>
        private void ReleaseResources()
        {
            if (_headerGuiService != null)
            {
                _headerGuiService.PropertyChanged -= OnHeaderGuiServiceOnPropertyChanged;
                _headerGuiService = null;
            }
        }

        /// <summary>
        /// Activate runs before the views are shown, so both views open with current values.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            Activate();
            ShowView(ViewKeys.Header, navigationTicket);
            ShowView(ViewKeys.HeaderOverlay, navigationTicket);
        }

        /// <summary>
        /// Hides both views but keeps the service subscription. Unsubscribing happens only in
        /// Deactivate or Dispose.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.Header, navigationTicket);
            HideView(ViewKeys.HeaderOverlay, navigationTicket);
        }
    }
}
