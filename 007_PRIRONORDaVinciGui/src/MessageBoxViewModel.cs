/*
 * Drives a single message box view with an optional primary workaction and up to three secondary
 * ones. OnEnterContext captures the UI dispatcher and creates the text-area collection.
 * ShowMessageBox then validates the call, copies the title, icons, text and workaction state into
 * notifying properties, and shows the view under the message box's view key. HideMessageBox hides
 * that view and resets the state. Clicking a workaction runs the hide callback and then the result
 * callback with that workaction. OnLeaveContext and Dispose release the view models and drop the
 * dispatcher, so HideMessageBox does nothing until the context is entered again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class MessageBoxViewModel : NavigatableViewModel, IMessageBoxViewModel
    {
        /// <summary>
        /// Shared descriptor on which the static constructor registers the bindable properties;
        /// every instance passes it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<MessageBoxViewModel> TypeDescriptor = GetTypeDescriptor<MessageBoxViewModel>();

        private bool _disposed;
        /// <summary>
        /// Key of the view currently shown, or null when none is. ShowMessageBox refuses to run
        /// while it is set, and HideMessageBox and OnLeaveContext reset it.
        /// </summary>
        private volatile String _viewKey;

        private string _title;
        private string _content;
        private string _icon;

        private Boolean _isPrimaryActionAvailable;
        private Boolean _isPrimaryActionDestructive;
        /// <summary>
        /// Number of secondary workactions of the current message box, kept in the range 0 to 3 by
        /// the check in ShowMessageBox.
        /// </summary>
        private Int32 _workactionCount;
        private string _largeIcon;
        private Boolean _isBusyMessageBox;


        /// <summary>
        /// Created in OnEnterContext and set to null in ReleaseResources, so it exists only while
        /// the context is active.
        /// </summary>
        private ObservableCollection<TextAreaViewModel> _contentViewModels;
        private WorkactionViewModel _primaryWorkactionViewModel;
        private WorkactionViewModel _workaction1ViewModel;
        private WorkactionViewModel _workaction2ViewModel;
        private WorkactionViewModel _workaction3ViewModel;

        /// <summary>
        /// Set in OnEnterContext and cleared in ReleaseResources; a null value marks an inactive
        /// context or a disposed object, and ShowMessageBox and HideMessageBox test for it.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// Registers each bindable property name with its getter, once per type, before any
        /// instance is built.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MessageBoxViewModel()
        {
            TypeDescriptor.MapProperty("IsPrimaryActionAvailable", mbdm => mbdm.IsPrimaryActionAvailable);
            TypeDescriptor.MapProperty("IsPrimaryActionDestructive", mbdm => mbdm.IsPrimaryActionDestructive);
            TypeDescriptor.MapProperty("IsWorkactionCountOne", mbdm => mbdm.IsWorkactionCountOne);
            TypeDescriptor.MapProperty("AvoidButtonOverlapping", mbdm => mbdm.AvoidButtonOverlapping);
            TypeDescriptor.MapProperty("IsWorkactionCountTwo", mbdm => mbdm.IsWorkactionCountTwo);
            TypeDescriptor.MapProperty("IsWorkactionCountThree", mbdm => mbdm.IsWorkactionCountThree);
            TypeDescriptor.MapProperty("PrimaryWorkactionViewModel", mbdm => mbdm.PrimaryWorkactionViewModel);
            TypeDescriptor.MapProperty("Workaction1ViewModel", mbdm => mbdm.Workaction1ViewModel);
            TypeDescriptor.MapProperty("Workaction2ViewModel", mbdm => mbdm.Workaction2ViewModel);
            TypeDescriptor.MapProperty("Workaction3ViewModel", mbdm => mbdm.Workaction3ViewModel);
            TypeDescriptor.MapProperty("ContentViewModels", mbdm => mbdm.ContentViewModels);
            TypeDescriptor.MapProperty("Content", mbdm => mbdm.Content);
            TypeDescriptor.MapProperty("Icon", mbdm => mbdm.Icon);
            TypeDescriptor.MapProperty("LargeIcon", mbdm => mbdm.LargeIcon);
            TypeDescriptor.MapProperty("Title", mbdm => mbdm.Title);
        }

        /// <summary>
        /// Only hands the shared descriptor to the base. The dispatcher and collection are set
        /// later in OnEnterContext, so ShowMessageBox throws until the context has been entered.
        /// </summary>
        public MessageBoxViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            AvoidButtonOverlapping = false;
        }

        /// <summary>
        /// Must run before ShowMessageBox. It captures the application dispatcher used for the
        /// UI-thread checks and creates a fresh collection, then notifies the binding because the
        /// collection instance has changed.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;
            _contentViewModels = new ObservableCollection<TextAreaViewModel>();
            OnPropertyChanged("ContentViewModels");
        }

        /// <summary>
        /// Releases all view models and the collection and forgets the view key, so a later show is
        /// not rejected by the already-showing check.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
            _viewKey = null;
        }

        public IEnumerable<TextAreaViewModel> ContentViewModels
        {
            get { return _contentViewModels; }
        }

        public Boolean IsPrimaryActionAvailable
        {
            get { return _isPrimaryActionAvailable; }
            private set
            {
                if (_isPrimaryActionAvailable != value)
                {
                    _isPrimaryActionAvailable = value;
                    OnPropertyChanged("IsPrimaryActionAvailable");
                }
            }
        }

        public Boolean IsPrimaryActionDestructive
        {
            get { return _isPrimaryActionDestructive; }
            private set
            {
                if (_isPrimaryActionDestructive != value)
                {
                    _isPrimaryActionDestructive = value;
                    OnPropertyChanged("IsPrimaryActionDestructive");
                }
            }
        }

        public Boolean IsBusyMessageBox {
            get { return _isBusyMessageBox; }
            private set
            {
                if(_isBusyMessageBox != value)
                {
                    _isBusyMessageBox = value;
                    OnPropertyChanged("IsBusyMessageBox");
                }
            }
        }

        /// <summary>
        /// Kept private, so the view sees the count only through the count-based properties. The
        /// setter raises a notification for each of them whenever the count changes.
        /// </summary>
        private Int32 WorkactionCount
        {
            get { return _workactionCount; }
            set
            {
                if (_workactionCount != value)
                {
                    _workactionCount = value;
                    OnPropertyChanged("IsWorkactionCountOneAndAvoidButtonOverlapping");
                    OnPropertyChanged("IsWorkactionCountOneAndDoNotAvoidButtonOverlapping");
                    OnPropertyChanged("IsWorkactionCountOne");
                    OnPropertyChanged("IsWorkactionCountTwo");
                    OnPropertyChanged("IsWorkactionCountThree");
                }
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so the view sees it only when other
        /// notifications make it re-read. ShowMessageBox assigns it right before WorkactionCount,
        /// before the workaction view models.
        /// </summary>
        public Boolean AvoidButtonOverlapping { get; set; }

        /// <summary>
        /// For counts 1 to 3, exactly one of the three count flags is true, and for 0 all of them
        /// are false. For example, a count of 2 makes only IsWorkactionCountTwo true.
        /// </summary>
        public Boolean IsWorkactionCountOne
        {
            get { return WorkactionCount == 1; }
        }

        public Boolean IsWorkactionCountTwo
        {
            get { return WorkactionCount == 2; }
        }

        public Boolean IsWorkactionCountThree
        {
            get { return WorkactionCount == 3; }
        }

        public WorkactionViewModel PrimaryWorkactionViewModel
        {
            get { return _primaryWorkactionViewModel; }
            private set
            {
                if (_primaryWorkactionViewModel != value)
                {
                    _primaryWorkactionViewModel = value;
                    OnPropertyChanged("PrimaryWorkactionViewModel");
                }
            }
        }

        public WorkactionViewModel Workaction1ViewModel
        {
            get { return _workaction1ViewModel; }
            private set
            {
                if (_workaction1ViewModel != value)
                {
                    _workaction1ViewModel = value;
                    OnPropertyChanged("Workaction1ViewModel");
                }
            }
        }

        public WorkactionViewModel Workaction2ViewModel
        {
            get { return _workaction2ViewModel; }
            private set
            {
                if (_workaction2ViewModel != value)
                {
                    _workaction2ViewModel = value;
                    OnPropertyChanged("Workaction2ViewModel");
                }
            }
        }

        public WorkactionViewModel Workaction3ViewModel
        {
            get { return _workaction3ViewModel; }
            private set
            {
                if (_workaction3ViewModel != value)
                {
                    _workaction3ViewModel = value;
                    OnPropertyChanged("Workaction3ViewModel");
                }
            }
        }

        public String Icon
        {
            get { return _icon; }
            private set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public String LargeIcon
        {
            get { return _largeIcon; }
            private set
            {
                if (_largeIcon != value)
                {
                    _largeIcon = value;
                    OnPropertyChanged("LargeIcon");
                }
            }
        }

        public String Title
        {
            get { return _title; }
            private set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public String Content
        {
            get { return _content; }
            private set
            {
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged("Content");
                }
            }
        }

        /// <summary>
        /// Fills the properties from a MessageBox and shows its view. The checks run in a fixed
        /// order: argument type, disposal, an active context, the UI thread, at most three
        /// workactions, and no message box already shown. Each failing check throws before any
        /// state is changed.
        /// </summary>
        public void ShowMessageBox(IMessageBox messageBox, Action hideCallback)
        {
            var messageContext = messageBox as MessageBox;
            ParameterHelper.ThrowIfNull(messageContext, "The messageBox parameter has to be of type MessageBox");
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            if (_dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before calling ShowMessageBox");
            }
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }
            if (messageContext.NumberOfWorkactions > 3)
            {
                throw new ArgumentException("Currently only 3 workactions supported");
            }
            if (_viewKey != null)
            {
                throw new InvalidOperationException("Already showing a message box.");
            }
            // IsBusyMessageBox is updated only when a large icon is given: a path containing
            // busy_indicator sets it and any other path clears it. Without a large icon the
            // previous value stays, which is false after HideMessageBox.
            if(messageContext.LargeIcon != null)
            {
                this.IsBusyMessageBox = messageContext.LargeIcon.Contains("busy_indicator");
            }
            
            Title = messageContext.Title;
            Icon = PathProvider.GetIconPath(messageContext.Icon);
            // The large icon path is resolved only for SmallWithLargeIcon boxes. For other types
            // LargeIcon keeps its previous value, which is null after HideMessageBox.
            if(messageContext.MessageBoxType == MessageBoxType.SmallWithLargeIcon) {
                LargeIcon = PathProvider.GetIconPath(messageContext.LargeIcon);
            }
            AvoidButtonOverlapping = messageContext.AvoidButtonOverlapping;
            WorkactionCount = messageContext.NumberOfWorkactions;
            // When the primary workaction is null, CreateWorkactionViewModel returns null and sets
            // IsPrimaryActionAvailable to false.
            PrimaryWorkactionViewModel = CreateWorkactionViewModel(true, messageContext.PrimaryWorkaction, messageContext.ResultCallback, hideCallback);

            // Only the slots below the count are filled, from indices 0 to count-1. For example, a
            // count of 2 fills Workaction1ViewModel and Workaction2ViewModel and leaves
            // Workaction3ViewModel as it is, which is null after a previous hide.
            if (WorkactionCount > 0)
            {
                Workaction1ViewModel = CreateWorkactionViewModel(false, messageContext.GetWorkaction(0), messageContext.ResultCallback, hideCallback);
            }
            if (WorkactionCount > 1)
            {
                Workaction2ViewModel = CreateWorkactionViewModel(false, messageContext.GetWorkaction(1), messageContext.ResultCallback, hideCallback);
            }
            if (WorkactionCount > 2)
            {
                Workaction3ViewModel = CreateWorkactionViewModel(false, messageContext.GetWorkaction(2), messageContext.ResultCallback, hideCallback);
            }

            // Text areas are merged into the existing collection. An entry is reused when its view
            // model already wraps the same TextArea instance; otherwise a new TextAreaViewModel is
            // built. A null Content leaves the collection untouched.
            if(messageContext.Content != null)
            {
                _contentViewModels.SynchronizeFrom(messageContext.Content, (TextArea content, TextAreaViewModel vm) => vm.TextArea == content, (TextArea textArea) => new TextAreaViewModel(textArea));
            }
            Content = messageContext.SimpleContent;
            // The key is stored before ShowView, so HideMessageBox later hides the same view and
            // any further ShowMessageBox call is rejected until then.
            _viewKey = messageContext.GetViewKey();
            ShowView(_viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Hides the shown view and resets the state that ShowMessageBox set. When the dispatcher
        /// is null, as after OnLeaveContext or Dispose, it returns without doing anything;
        /// otherwise it must run on the UI thread.
        /// </summary>
        public void HideMessageBox()
        {
            if (_dispatcher == null)
            {
                //we are already async disposed
                return;
            }
            if (!_dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Hiding with no view shown is allowed; in that case only the view models and
            // properties are reset.
            if (_viewKey != null)
            {
                HideView(_viewKey);
                _viewKey = null;
            }
            // Disposes the workaction view models and clears the text areas before the scalar
            // properties are reset. The setters below notify only for values that actually change.
            ReleaseViewModels();

            //Clear old data
            Title = null;
            Content = null;
            Icon = null;
            IsPrimaryActionAvailable = false;
            IsPrimaryActionDestructive = false;
            WorkactionCount = 0;
            LargeIcon = null;
            IsBusyMessageBox = false;
        }

        /// <summary>
        /// Builds the view model for one workaction. For the primary one it also updates
        /// IsPrimaryActionAvailable and IsPrimaryActionDestructive, and it returns null when that
        /// workaction is null. Pressed and disabled icon paths are derived from the same regular
        /// icon name, and the primary workaction uses PrimaryIconRegular instead of IconRegular.
        /// </summary>
        private WorkactionViewModel CreateWorkactionViewModel(Boolean isPrimary, Workaction workaction, Action<Workaction> resultCallback, Action hideCallback)
        {
            if (isPrimary)
            {
                if (workaction == null)
                {
                    IsPrimaryActionAvailable = false;
                    return null;
                }
                IsPrimaryActionAvailable = true;
                IsPrimaryActionDestructive = workaction.IsDestructive;
            }

            var iconRegular = isPrimary ? workaction.PrimaryIconRegular : workaction.IconRegular;

            // The label goes through LocalizationHelper.Translate only when DoLocalize is set. The
            // action closure keeps the workaction and both callbacks and passes them to
            // HandleWorkaction.
            var viewModel = new WorkactionViewModel(
                workaction.DoLocalize ? LocalizationHelper.Translate(workaction.Label) : workaction.Label,
                iconRegular: PathProvider.GetIconPath(iconRegular),
                iconPressed: PathProvider.GetIconPath(iconRegular, IconState.Pressed),
                iconDisabled: PathProvider.GetIconPath(iconRegular, IconState.Disabled),
                isEnabled: workaction.IsEnabled,
                isLocked: workaction.IsLocked,
                action: () => HandleWorkaction(workaction, resultCallback, hideCallback));
            return viewModel;
        }

        /// <summary>
        /// Runs the hide callback before the result callback, so the box is asked to close before
        /// the caller reacts to the choice. Either callback may be null and is then skipped.
        /// </summary>
        private static void HandleWorkaction(Workaction workaction, Action<Workaction> resultCallback, Action hideCallback)
        {
            if (hideCallback != null)
            {
                hideCallback();
            }
            if (resultCallback != null)
            {
                resultCallback(workaction);
            }
        }

        /// <summary>
        /// Clearing the dispatcher first makes HideMessageBox return early from now on. The
        /// collection is disposed and dropped, so OnEnterContext must create a new one before the
        /// next show.
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
            ReleaseViewModels();
            if (_contentViewModels != null)
            {
                _contentViewModels.Dispose();
                _contentViewModels = null;
            }
        }

        /// <summary>
        /// Each workaction view model is disposed and then set to null through its setter, which
        /// notifies the view. The text-area collection is cleared but kept for reuse.
        /// </summary>
        private void ReleaseViewModels()
        {
            if (PrimaryWorkactionViewModel != null)
            {
                PrimaryWorkactionViewModel.Dispose();
                PrimaryWorkactionViewModel = null;
            }
            if (Workaction1ViewModel != null)
            {
                Workaction1ViewModel.Dispose();
                Workaction1ViewModel = null;
            }
            if (Workaction2ViewModel != null)
            {
                Workaction2ViewModel.Dispose();
                Workaction2ViewModel = null;
            }
            if (Workaction3ViewModel != null)
            {
                Workaction3ViewModel.Dispose();
                Workaction3ViewModel = null;
            }
            if (_contentViewModels != null)
            {
                _contentViewModels.Clear(true);
            }
        }

        /// <summary>
        /// Resources are released only on the first explicit dispose; the base implementation runs
        /// on every call.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
            base.Dispose(disposing);
        }
    }
}
