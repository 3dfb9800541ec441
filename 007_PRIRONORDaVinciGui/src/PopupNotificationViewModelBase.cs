/*
 * Abstract base for popups that show a system message with a title, severity icon, description,
 * optional details and optional primary action, bound to a view through property mappings and
 * commands. Update stores the message, return flag and finish callback on the dispatcher thread,
 * derives the icon from severity, then lets the subclass fill its own properties through
 * UpdateProperties. OnEnterContext re-applies the stored values before showing the view, and
 * ClosePopup runs the closing hook, leaves the context and then invokes the finish callback.
 * Subclasses supply the view key, property filling, primary action and resource release.
 */
using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base class for popups using the same layout.
    /// </summary>
    public abstract class PopupNotificationViewModelBase : NavigatableViewModel
    {
        /// <summary>
        /// Volatile flag so disposal releases resources at most once, even if Dispose is entered
        /// again.
        /// </summary>
        private volatile bool _disposed;

        private string _title;
        private string _titleIcon;
        private string _description;
        private string _descriptionDetails;
        private bool _returnToSystemMessageSummary;
        private string _primaryActionLabel;
        private bool _showContactService;

        protected PopupNotificationViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            // Each command wraps a private handler; the view reaches them only through the
            // mappings registered in MapProperties.
            NavigateBackToSummaryCommand = new RelayCommand(HandleNavigateBackToSummaryCommand);
            ClosePopupCommand = new RelayCommand(HandleClosePopupCommand);
            PrimaryActionCommand = new RelayCommand(HandlePrimaryActionCommand);
            ShowServiceContactCommand = new RelayCommand(HandleShowServiceContactCommand);
        }

        public ICommand NavigateBackToSummaryCommand { get; private set; }

        public ICommand ClosePopupCommand { get; private set; }

        public ICommand PrimaryActionCommand { get; private set; }

        public ICommand ShowServiceContactCommand { get; private set; }

        /// <summary>
        /// All observable setters below raise change notifications only when the value actually
        /// differs, so bindings are not refreshed for repeated assignments.
        /// </summary>
        public string Title
        {
            get { return _title; }
            protected set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public bool ShowContactService
        {
            get { return _showContactService; }
            protected set
            {
                if (_showContactService != value)
                {
                    _showContactService = value;
                    OnPropertyChanged("ShowContactService");
                }
            }
        }

        public string TitleIcon
        {
            get { return _titleIcon; }
            protected set
            {
                if (_titleIcon != value)
                {
                    _titleIcon = value;
                    OnPropertyChanged("TitleIcon");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            protected set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Also notifies DescriptionDetailsVisible because that property is derived; for example,
        /// changing from null to "" raises both notifications, yet visibility stays false.
        /// </summary>
        public string DescriptionDetails
        {
            get { return _descriptionDetails; }
            protected set
            {
                if (_descriptionDetails != value)
                {
                    _descriptionDetails = value;
                    OnPropertyChanged("DescriptionDetails");
                    OnPropertyChanged("DescriptionDetailsVisible");
                }
            }
        }

        /// <summary>
        /// True only for a non-null, non-empty DescriptionDetails.
        /// </summary>
        public bool DescriptionDetailsVisible
        {
            get { return !string.IsNullOrEmpty(DescriptionDetails); }
        }

        public bool ReturnToSystemMessageSummary
        {
            get { return _returnToSystemMessageSummary; }
            private set
            {
                if (_returnToSystemMessageSummary != value)
                {
                    _returnToSystemMessageSummary = value;
                    OnPropertyChanged("ReturnToSystemMessageSummary");
                }
            }
        }

        /// <summary>
        /// Raises HasPrimaryAction too, since it is computed from this label.
        /// </summary>
        public string PrimaryActionLabel
        {
            get { return _primaryActionLabel; }
            protected set
            {
                if (_primaryActionLabel == value)
                    return;
                _primaryActionLabel = value;
                OnPropertyChanged("PrimaryActionLabel");
                OnPropertyChanged("HasPrimaryAction");
            }
        }

        /// <summary>
        /// The primary action is considered present exactly when a label text is set.
        /// </summary>
        public bool HasPrimaryAction
        {
            get { return !string.IsNullOrEmpty(PrimaryActionLabel); }
        }

        protected SystemMessage SystemMessage { get; private set; }

        /// <summary>
        /// Settable so a subclass can provide a dispatcher; when left null, OnEnterContext and
        /// Update fall back to the application's dispatcher.
        /// </summary>
        protected Dispatcher Dispatcher { get; set; }

        protected Action ActionOnFinished { get; private set; }

        protected abstract string ViewKey { get; }

        /// <summary>
        /// Hook run by ClosePopup before the context is left and before ActionOnFinished fires.
        /// </summary>
        protected virtual void OnPopupClosing()
        {
        }

        protected abstract void UpdateProperties();

        /// <summary>
        /// Runs on every OnLeaveContext as well as once on disposal, so overrides can be called
        /// more than once over a popup's life.
        /// </summary>
        protected abstract void ReleaseResources();

        /// <summary>
        /// Derived types call this with their own descriptor to expose the shared properties and
        /// commands; the names must match the strings passed to OnPropertyChanged for notifications
        /// to reach the bound view.
        /// </summary>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : PopupNotificationViewModelBase
        {
            typeDescriptor.MapProperty("Title", (MapPropertyFunc<TViewModel, string>)(vm => vm.Title));
            typeDescriptor.MapProperty("TitleIcon", (MapPropertyFunc<TViewModel, string>)(vm => vm.TitleIcon));
            typeDescriptor.MapProperty("Description", (MapPropertyFunc<TViewModel, string>)(vm => vm.Description));
            typeDescriptor.MapProperty("DescriptionDetails", (MapPropertyFunc<TViewModel, string>)(vm => vm.DescriptionDetails));
            typeDescriptor.MapProperty("DescriptionDetailsVisible", (MapPropertyFunc<TViewModel, bool>)(vm => vm.DescriptionDetailsVisible));
            typeDescriptor.MapProperty("ReturnToSystemMessageSummary", (MapPropertyFunc<TViewModel, bool>)(vm => vm.ReturnToSystemMessageSummary));
            typeDescriptor.MapProperty("PrimaryActionLabel", (MapPropertyFunc<TViewModel, string>)(vm => vm.PrimaryActionLabel));
            typeDescriptor.MapProperty("HasPrimaryAction", (MapPropertyFunc<TViewModel, bool>)(vm => vm.HasPrimaryAction));
            typeDescriptor.MapProperty("ShowContactService", (MapPropertyFunc<TViewModel, bool>)(vm => vm.ShowContactService));
            
            typeDescriptor.MapProperty("NavigateBackToSummaryCommand", (MapPropertyFunc<TViewModel, ICommand>)(vm => vm.NavigateBackToSummaryCommand));
            typeDescriptor.MapProperty("ClosePopupCommand", (MapPropertyFunc<TViewModel, ICommand>)(vm => vm.ClosePopupCommand));
            typeDescriptor.MapProperty("PrimaryActionCommand", (MapPropertyFunc<TViewModel, ICommand>)(vm => vm.PrimaryActionCommand));
            typeDescriptor.MapProperty("ShowServiceContactCommand", (MapPropertyFunc<TViewModel, ICommand>)(vm => vm.ShowServiceContactCommand));
        }

        /// <summary>
        /// Method called by NavigatableViewModel.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            if (Dispatcher == null)
                Dispatcher = Application.Current.Dispatcher;

            // Re-applies the currently stored message, return flag and callback so properties are
            // fresh before the view is shown.
            Update(SystemMessage, _returnToSystemMessageSummary, ActionOnFinished);

            base.ShowView(ViewKey, navigationTicket);
        }

        /// <summary>
        /// Method called by NavigatableViewModel.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            base.HideView(ViewKey, navigationTicket);
            // Hides the view first, then releases subclass resources.
            ReleaseResources();
        }

        /// <summary>
        /// Updates the popup. This method is thread safe.
        /// </summary>
        public void Update(SystemMessage systemMessage, bool returnToSystemMessageSummary, Action actionOnFinished)
        {
            if (Dispatcher == null)
                Dispatcher = Application.Current.Dispatcher;

            // Off the dispatcher thread the call is re-queued with the same arguments and returns
            // at once, so callers must not expect the properties to have changed when it returns.
            if (Dispatcher.CheckAccess())
            {
                ActionOnFinished = actionOnFinished;
                ReturnToSystemMessageSummary = returnToSystemMessageSummary;
                // SystemMessage is assigned before the icon update and UpdateProperties because
                // both read it.
                SystemMessage = systemMessage;
                UpdateTitleIconFromSystemMessageSeverity();
                // Subclass properties are filled last, after the message, return flag and callback
                // are all set.
                UpdateProperties();
            }
            else
            {
                Dispatcher.BeginInvoke(() => Update(systemMessage, returnToSystemMessageSummary, actionOnFinished));
            }
        }

        /// <summary>
        /// Closes this popup and invokes the ActionOnFinished if it was set.
        /// </summary>
        protected void ClosePopup()
        {
            OnPopupClosing();
            LeaveContext();
            // With no callback set, closing only runs the hook and leaves the context.
            if (ActionOnFinished != null)
                ActionOnFinished();
        }

        /// <summary>
        /// Checks if login screen is shown.
        /// </summary>
        protected static bool IsLoginScreenShown()
        {
            // With user management disabled the login screen is never considered shown; otherwise
            // it is when there is no GUI user or only the default authenticated user.
            if (!SystemSettings.Security.UserManagementEnabled)
                return false;

            IUser user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
            return user == null || user is DefaultAuthenticatedUser;
        }

        /// <summary>
        /// Updates the title icon according to the system message severity.
        /// </summary>
        private void UpdateTitleIconFromSystemMessageSeverity()
        {
            string iconName;
            // Failure and Critical share one icon; any other severity value throws
            // InvalidOperationException.
            switch (SystemMessage.Severity)
            {
                case SystemMessageSeverity.Information:
                    iconName = "system_information_re_info";
                    break;
                case SystemMessageSeverity.Warning:
                    iconName = "system_warning_re_wa";
                    break;
                case SystemMessageSeverity.Failure:
                case SystemMessageSeverity.Critical:
                    iconName = "system_critical_re_no";
                    break;
                default:
                    throw new InvalidOperationException("Unknown system message severity: " + SystemMessage.Severity);
            }
            TitleIcon = PathProvider.GetIconPath(iconName);
        }

        /// <summary>
        /// Closes this popup and shows the SystemMessagesSummary.
        /// </summary>
        private void HandleNavigateBackToSummaryCommand()
        {
            // Closing runs first, so ActionOnFinished fires before the summary is shown.
            ClosePopup();

            this.ShowSystemMessagesSummary();
        }

        /// <summary>
        /// Closes this popup.
        /// </summary>
        private void HandleClosePopupCommand()
        {
            ClosePopup();
        }

        /// <summary>
        /// Invokes OnPrimaryAction().
        /// </summary>
        private void HandlePrimaryActionCommand()
        {
            // Unlike the close commands, this does not close the popup itself; the subclass
            // decides in OnPrimaryAction.
            OnPrimaryAction();
        }

        /// <summary>
        /// Method called when the primary action is executed.
        /// </summary>
        protected abstract void OnPrimaryAction();

        /// <summary>
        /// Shows the service contact info.
        /// </summary>
        private void HandleShowServiceContactCommand()
        {
            // Opens the service request message box with a translated title through the service
            // locator.
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowServiceRequestMessageBox(LocalizationHelper.Translate("{ServiceRequestContactInfoTitle}"), true);
        }

        /// <summary>
        /// Releases the resources if not disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Resources are released only on explicit disposal, and only the first time; the base
            // is disposed in every case.
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
            base.Dispose(disposing);
        }
    }
}
