/*
 * Drives a message box view that lists any number of workactions as buttons. OnEnterContext
 * captures the dispatcher and creates the button collection. ShowMessageBox stores the hide
 * callback, rebuilds one WorkactionViewModel per workaction and shows the view under the box's
 * view key. HideMessageBox hides that view and clears the buttons. Pressing CloseCommand or any
 * button calls the stored hide callback, and a button then also passes its workaction to the
 * message box's Callback.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class MultipleWorkactionMessageBoxViewModel : NavigatableViewModel, IMessageBoxViewModel
    {

        private static readonly ITypeDescriptor<MultipleWorkactionMessageBoxViewModel> TypeDescriptor = GetTypeDescriptor<MultipleWorkactionMessageBoxViewModel>();
        
        private Boolean _disposed;

        private Dispatcher _dispatcher;

        private String _title;
        private String _iconPath;
        private ObservableCollection<WorkactionViewModel> _contentViewModels;
        /// <summary>
        /// Set by each ShowMessageBox call and read only when CloseCommand or a button action runs,
        /// so both call the callback stored last.
        /// </summary>
        private Action _hideCallback;
        /// <summary>
        /// Not reset by HideMessageBox or OnLeaveContext. ShowMessageBox overwrites it without
        /// checking it first.
        /// </summary>
        private String _viewKey;

        public MultipleWorkactionMessageBoxViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The lambda reads _hideCallback when the command executes, not when it is created, so
            // it invokes whatever ShowMessageBox stored last.
            CloseCommand = new RelayCommand(() => { _hideCallback(); });
        }

        public ICommand CloseCommand { get; set; }
        
        public String Title
        {
            get { return _title; }
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                OnPropertyChanged("Title");
            }
        }


        public String IconPath
        {
            get { return _iconPath; }
            set
            {
                if (_iconPath == value)
                {
                    return;
                }
                _iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }


        public IEnumerable<WorkactionViewModel> ContentViewModels
        {
            get { return _contentViewModels; }
        }



        /// <summary>
        /// Must run before ShowMessageBox. It captures the dispatcher used for the UI-thread checks
        /// and creates a fresh collection, notifying the binding of the new instance.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;
            _contentViewModels = new ObservableCollection<WorkactionViewModel>();
            OnPropertyChanged("ContentViewModels");
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }

        protected override void Dispose(Boolean disposing)
        {
            // Resources are released only on the first explicit dispose; base.Dispose runs on
            // every call.
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The hide callback is stored before the disposal, context and thread checks, so it is
        /// replaced even when one of those checks throws.
        /// </summary>
        public void ShowMessageBox(IMessageBox messageBox, Action hideCallback)
        {
            var messageBoxMultipleAction = messageBox as MultipleWorkactionMessageBox;
            ParameterHelper.ThrowIfNull(messageBoxMultipleAction, "The message box has to be of type MultipleWorkactionMessageBox!");

            _hideCallback = hideCallback;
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
            Title = messageBoxMultipleAction.Title;
            IconPath = PathProvider.GetIconPath(messageBoxMultipleAction.Icon);

            // When Workactions is null, the collection keeps its current entries.
            if (messageBoxMultipleAction.Workactions != null)
            {
                // The previous entries are cleared, so every view model is created again with the
                // callback and state of this message box.
                _contentViewModels.Clear(true);
                // Each button first calls the hide callback and then passes its own workaction to
                // this message box's Callback. The closure captures the message box, so a button
                // reports to the box that created it.
                _contentViewModels.SynchronizeFrom(messageBoxMultipleAction.Workactions, (workaction, vm) => workaction.Label == vm.Text, wa => new WorkactionViewModel(
                    wa.DoLocalize ? LocalizationHelper.Translate(wa.Label) : wa.Label,
                    iconRegular: PathProvider.GetIconPath(wa.IconRegular),
                    iconPressed: PathProvider.GetIconPath(wa.IconRegular, IconState.Pressed),
                    iconDisabled: PathProvider.GetIconPath(wa.IconRegular, IconState.Disabled),
                    isEnabled: wa.IsEnabled,
                    isLocked: wa.IsLocked,
                    action: () =>
                    {
                        _hideCallback();

                        messageBoxMultipleAction.Callback(wa);
                        
                    }));
            }

            _viewKey = messageBoxMultipleAction.GetViewKey();
            ShowView(_viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Returns silently when the dispatcher is null, as after OnLeaveContext or Dispose.
        /// Otherwise it must run on the UI thread, hides the view stored by the last ShowMessageBox
        /// and clears the buttons.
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
            HideView(_viewKey, new NavigationTicket());
            if (_contentViewModels != null)
            {
                _contentViewModels.Clear(true);
            }
        }

        /// <summary>
        /// Clearing the dispatcher makes later HideMessageBox calls return early. The collection is
        /// cleared, disposed and dropped, so OnEnterContext must run again before another show.
        /// </summary>
        private void ReleaseResources()
        {
            _dispatcher = null;
            if (_contentViewModels != null)
            {
                _contentViewModels.Clear(true);
                _contentViewModels.Dispose();
            }
            _contentViewModels = null;
        }
    }
}
