using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Top fly in viewmodel.
    /// </summary>
    public class TopFlyInViewModel : FlyInViewModelBase, IFlyInHandle
    {
        /// <summary>
        /// The view-state strings must match the FlyInState enum names, because the ViewState
        /// setter parses them by comparing against FlyInState.ToString().
        /// </summary>
        private const string HiddenState = "Hidden";
        private const string IntermediateState = "Intermediate";
        private const string ShownState = "Shown";
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<TopFlyInViewModel> TypeDescriptor;
        /// <summary>
        /// This flag is volatile because event handlers that run on other threads read it to skip
        /// work after disposal.
        /// </summary>
        private volatile bool _disposed;
        private string _taskState;
        private string _handleLabel;
        private string _handleIcon;
        private string _viewState;
        private ILocalizationManager _localizationManager;
        private IDaVinciApplication _application;
        private bool _isHandleIconVisible;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static TopFlyInViewModel()
        {
            // The descriptor is built once per type, before any instance exists, and the base
            // constructor needs it. The MapProperty names must match the strings passed to
            // OnPropertyChanged.
            TypeDescriptor = GetTypeDescriptor<TopFlyInViewModel>();
            TypeDescriptor.MapProperty("HandleLabel", model => model.HandleLabel);
            TypeDescriptor.MapProperty("HandleIcon", model => model.HandleIcon);
            TypeDescriptor.MapProperty("TaskState", model => model.TaskState);
            TypeDescriptor.MapProperty("IsHandleIconVisible", model => model.IsHandleIconVisible);
            // ViewState is the only mapped property with a setter, so the bound view can push
            // state changes back into the fly-in service.
            TypeDescriptor.MapProperty("ViewState", vm => vm.ViewState, (vm, value) => vm.ViewState = value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopFlyInViewModel"/> class.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <param name="navigationRoot">
        /// The navigation root.
        /// </param>
        public TopFlyInViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The panel starts in the Standard task state, so the handle is not animated until
            // UpdateHandle selects another state.
            _taskState = TaskStates.Standard.ToString();
        }

        /// <summary>
        /// Gets or sets the view state.
        /// </summary>
        /// <value>
        /// The view state.
        /// </value>
        public string ViewState
        {
            get
            {
                return _viewState;
            }

            set
            {
                // The early return prevents a loop: UpdateFlyIn sets ViewState from the service,
                // and this setter writes the same state back to the service.
                if (_viewState == value)
                {
                    return;
                }

                _viewState = value;
                OnPropertyChanged("ViewState");

                // Before the fly-in service is available, the value is only stored and raised. It
                // is not checked, so an invalid string passes silently at that point.
                if (FlyInGuiService != null)
                {
                    FlyInState newState;
                    if (value == FlyInState.Hidden.ToString())
                    {
                        newState = FlyInState.Hidden;
                    }
                    else
                    {
                        if (value == FlyInState.Intermediate.ToString())
                        {
                            newState = FlyInState.Intermediate;
                        }
                        else if (value == FlyInState.Shown.ToString())
                        {
                            newState = FlyInState.Shown;
                        }
                        else
                        {
                            // Any string other than the three FlyInState names throws once the
                            // service is present. The field has already been changed and the
                            // property-changed event already raised by this point.
                            throw new ArgumentOutOfRangeException("value", "ViewState has to be a FlyInState");
                        }
                    }

                    FlyInGuiService.TopFlyInState = newState;
                }
            }
        }

        /// <summary>
        /// This method is called when the navigator enters the context of this navigation node.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            // The LabX view key replaces the normal one whenever LabX content is visible on entry.
            // The choice is made only here, so a later change has no effect until the panel is
            // entered again.
            base.ShowView(IsLabXContentVisible ? ViewKeys.TopFlyInLabX : ViewKeys.TopFlyIn, navigationTicket);
        }

        /// <summary>
        /// Create UI resources which depend on culture data.
        /// Needs to be overridden by derived types.
        /// </summary>
        protected override void CreateResources()
        {
            base.CreateResources();

            _localizationManager = ServiceLocator.Default.GetInstance<ILocalizationManager>();
            // These subscriptions are undone in ReleaseResources. Culture and settings changes
            // call Release and then Create, so each subscription is removed before it is added
            // again and handlers do not stack up.
            _localizationManager.CultureChanged += OnCultureChanged;
            SystemSettings.Balance.PropertyChanged += OnBalanceSystemSettingsChanged;

            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _application.BlockStateChanged += ApplicationOnBlockStateChanged;

            // A label already set through UpdateHandle is kept. After ReleaseResources empties the
            // label, the translated default title is shown again.
            HandleLabel = string.IsNullOrEmpty(_handleLabel)
                ? LocalizationHelper.Translate("{TopFlyInTitle}")
                : _handleLabel;
        }

        /// <summary>
        /// This method is called when the navigator leaves the context of this navigation node.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            base.OnLeaveContext(navigationTicket);
        }

        /// <summary>
        /// Updates the handle.
        /// </summary>
        /// <param name="label">
        /// The label.
        /// </param>
        /// <param name="iconPath">
        /// The icon path.
        /// </param>
        public void UpdateHandle(string label, string iconPath, IconAnimation animation)
        {
            HandleLabel = label;
            HandleIcon = iconPath;
            // A null or empty icon path hides the icon instead of showing a blank image.
            IsHandleIconVisible = !string.IsNullOrEmpty(iconPath);

            // Rotate maps to Running and Blink maps to Waiting. Any other animation value falls
            // back to Standard.
            switch (animation)
            {
                case IconAnimation.Rotate:
                    TaskState = TaskStates.Running.ToString();
                    break;
                case IconAnimation.Blink:
                    TaskState = TaskStates.Waiting.ToString();
                    break;
                default:
                    TaskState = TaskStates.Standard.ToString();
                    break;
            }
        }

        /// <summary>
        /// Gets the handle label.
        /// </summary>
        /// <value>
        /// The handle label.
        /// </value>
        public string HandleLabel
        {
            get
            {
                return _handleLabel;
            }

            private set
            {
                if (_handleLabel != value)
                {
                    _handleLabel = value;
                    OnPropertyChanged("HandleLabel");
                }
            }
        }

        /// <summary>
        /// Gets the handle icon.
        /// </summary>
        /// <value>
        /// The handle icon.
        /// </value>
        public string HandleIcon
        {
            get
            {
                return _handleIcon;
            }

            private set
            {
                if (_handleIcon != value)
                {
                    _handleIcon = value;
                    OnPropertyChanged("HandleIcon");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the HandleIcon is visible on the screen
        /// </summary>
        public bool IsHandleIconVisible
        {
            get
            {
                return _isHandleIconVisible;
            }
            set
            {
                if (_isHandleIconVisible == value)
                {
                    return;
                }
                _isHandleIconVisible = value;
                OnPropertyChanged("IsHandleIconVisible");
            }
        }

        /// <summary>
        /// Gets the initial state of the fly-in when first discovered.
        /// Not used as always in normal mode this fly in should not be opened.
        /// </summary>
        /// <value>
        /// The initial state of the fly-in when first discovered.
        /// </value>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InState")]
        public string InitialFlyInState
        {
            // The panel always starts hidden, whatever the current service state.
            get { return HiddenState; }
        }

        /// <summary>
        /// Gets or sets the state in which the background is.
        /// </summary>
        /// <value>
        /// The state in which the background is.
        /// </value>
        public string TaskState
        {
            get
            {
                return _taskState;
            }

            set
            {
                if (value == _taskState)
                {
                    return;
                }

                _taskState = value;
                OnPropertyChanged("TaskState");
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Resources are released only once, and only on an explicit dispose. On finalization
            // only the base dispose runs.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Release UI resources.
        /// Needs to be overridden by derived types.
        /// </summary>
        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            // The backing fields are cleared directly, with no change notification, so
            // CreateResources afterwards sees an empty label and restores the default title.
            _handleLabel = string.Empty;
            _handleIcon = string.Empty;

            if (_localizationManager != null)
            {
                _localizationManager.CultureChanged -= OnCultureChanged;
                _localizationManager = null;
            }

            if (_application != null)
            {
                _application.BlockStateChanged -= ApplicationOnBlockStateChanged;
                _application = null;
            }

            // Unlike the other handlers, this one is removed without a null check, because
            // SystemSettings.Balance is accessed statically.
            SystemSettings.Balance.PropertyChanged -= OnBalanceSystemSettingsChanged;
        }

        /// <summary>Handles the PropertyChanged event of the FlyInGuiService control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void FlyInGuiServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (!_disposed)
            {
                // An empty property name means all properties changed, so it also triggers a
                // refresh.
                if (args.PropertyName == "TopFlyInState" || args.PropertyName == "IsTopFlyInLocked" || string.IsNullOrEmpty(args.PropertyName))
                {
                    if (GuiWorker.CheckAccess())
                    {
                        UpdateFlyIn();
                    }
                    else
                    {
                        // Calls from other threads are re-posted to the GUI worker and checked
                        // again there. The disposed check then runs again on that thread.
                        GuiWorker.DoTask(() => FlyInGuiServiceOnPropertyChanged(sender, args));
                    }
                }
            }
        }

        /// <summary>Updates the fly in.</summary>
        /// <exception cref="InvalidOperationException">Raised if FlyInGuiService.TopFlyInState is not in range.</exception>
        protected override void UpdateFlyIn()
        {
            if (FlyInGuiService == null)
            {
                return;
            }

            IsLocked = FlyInGuiService.IsTopFlyInLocked;

            // The lock state is copied first so the view sees the correct lock for the new
            // position. A TopFlyInState outside the three known values throws.
            switch (FlyInGuiService.TopFlyInState)
            {
                case FlyInState.Shown:
                    ViewState = ShownState;
                    break;

                case FlyInState.Hidden:
                    ViewState = HiddenState;
                    break;

                case FlyInState.Intermediate:
                    ViewState = IntermediateState;
                    break;

                default:
                    throw new InvalidOperationException("Unexpected top fly-in target state: " + FlyInGuiService.TopFlyInState);
            }
        }

        private void ApplicationOnBlockStateChanged(object sender, EventArgs args)
        {
            // GuiWorker can be null before the view model is fully set up, and in that case the
            // event is ignored.
            if (_disposed || GuiWorker == null)
            {
                return;
            }

            if (GuiWorker.CheckAccess())
            {
                UpdateFlyIn();
            }
            else
            {
                GuiWorker.DoTask(() => ApplicationOnBlockStateChanged(sender, args));
            }
        }

        /// <summary>
        /// Culture-dependent resources are rebuilt, then the view state is re-synced, because the
        /// release and create cycle does not restore it.
        /// </summary>
        private void OnCultureChanged(object sender, EventArgs e)
        {
            ReleaseResources();
            CreateResources();
            UpdateFlyIn();
        }

        private void OnBalanceSystemSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change in date or time format triggers a rebuild. Other balance setting
            // changes are ignored.
            if (e.PropertyName == "DateFormat" || e.PropertyName == "TimeFormat")
            {
                ReleaseResources();
                CreateResources();
                UpdateFlyIn();
            }
        }

        private enum TaskStates
        {
            Standard,
            Running,
            Waiting
        }
    }
}
