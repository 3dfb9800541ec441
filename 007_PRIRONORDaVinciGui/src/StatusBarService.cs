/*
 * Tracks which status and progress entries are shown, by Guid, and forwards each show or hide to a
 * StatusBarViewModel fetched from the navigation root on every call. Every show, hide and query
 * first checks that it runs on the UI thread; the two id lists have no locking of their own. Show
 * calls create a fresh Guid and return it as the handle for a later Hide. Each show or hide ends
 * by raising PropertyChanged with an empty name, so listeners re-read IsAnyShown, IsStatusShown
 * and IsProgressShown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    internal class StatusBarService : IStatusBarService, INotifyPropertyChanged
    {
        /// <summary>
        /// Ids of shown non-progress entries. Each show method adds its new Guid to exactly one of
        /// the two lists.
        /// </summary>
        private readonly List<Guid> _shownStatuses = new List<Guid>();
        private readonly List<Guid> _shownProgresses = new List<Guid>();
        private readonly string _statusBarViewKey;
        private readonly string _statusBarScopeKey;
        private readonly INavigationRoot _navigationRoot;
        private readonly IMessageBoxGuiService _messageBoxGuiService;

        public StatusBarService(INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService, string statusBarScopeKey, string statusBarViewKey)
        {
            this._navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            this._messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            // Both keys must be non-empty. The scope key locates the view model, and the view key
            // is pushed into it on every retrieval.
            this._statusBarScopeKey = ParameterHelper.ThrowIfNullOrEmpty(statusBarScopeKey, "statusBarScopeKey");
            this._statusBarViewKey = ParameterHelper.ThrowIfNullOrEmpty(statusBarViewKey, "statusBarViewKey");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid ShowStatus(StatusBarMode mode, string message)
        {
            return this.ShowStatus(mode, message, null, null);
        }

        public Guid ShowStatus(StatusBarMode mode, string message, string buttonText, Action buttonCallback)
        {
            CheckUiThread();

            Guid id = Guid.NewGuid();

            // Plain status entries are never in progress mode and never enable the workflow action
            // button.
            this.RetrieveViewModel().Show(id, isProgress:false, enableWorkflowActionButton:false, mode: mode, message: message, buttonText: buttonText, buttonCallback: buttonCallback);

            this._shownStatuses.Add(id);

            this.FirePropertyChanged(string.Empty);

            return id;
        }

        public Guid ShowStatusWithMessageBox(StatusBarMode mode, string message, string primaryButtonText, Action primaryButtonCallback, string secondaryButtonText, MessageBoxDefinition infoMessageBoxDefinition)
        {
            CheckUiThread();

            Guid id = Guid.NewGuid();

            // The secondary button takes no caller callback. It opens a small message box built
            // from the fields of infoMessageBoxDefinition, which is captured here and read only
            // when the button is pressed.
            this.RetrieveViewModel().Show(id, isProgress:false, mode: mode, message: message,
                primaryButtonText: primaryButtonText, primaryButtonCallback: primaryButtonCallback,
                secondaryButtonText: secondaryButtonText, secondaryButtonCallback: () =>
                {
                    this._messageBoxGuiService.ShowSmallMessageBox
                        (
                        infoMessageBoxDefinition.Title,
                        infoMessageBoxDefinition.Icon,
                        infoMessageBoxDefinition.PrimaryWorkaction,
                        infoMessageBoxDefinition.SecondaryWorkactions,
                        infoMessageBoxDefinition.TextAreas,
                        infoMessageBoxDefinition.ResultCallback
                        );
                }
            );

            this._shownStatuses.Add(id);

            this.FirePropertyChanged(string.Empty);

            return id;
        }

        public Guid ShowProgress(StatusBarMode mode, string message)
        {
            return this.ShowProgress(mode, false, message, null, null);
        }

        public Guid ShowProgress(StatusBarMode mode, bool enableWorkflowActionButton, string message, string buttonText, Action buttonCallback)
        {
            CheckUiThread();

            Guid id = Guid.NewGuid();
            this._shownProgresses.Add(id);

            // isProgress is the inverse of enableWorkflowActionButton. With true, the entry gets
            // IsProgressWithEnabledWorkflowActionButton and not IsProgress; with false, the
            // reverse.
            this.RetrieveViewModel().Show(id, !enableWorkflowActionButton, enableWorkflowActionButton, mode, message, buttonText, buttonCallback);

            this.FirePropertyChanged(string.Empty);

            return id;
        }

        public void Hide(Guid id)
        {
            CheckUiThread();

            bool hidden = false;

            // Progress ids are tried first. If the id was a progress and no progresses remain, the
            // status list is left alone; otherwise it is tried too. An unknown id hides nothing in
            // the view model but still raises PropertyChanged.
            hidden |= this._shownProgresses.Remove(id);

            if (!hidden || this._shownProgresses.Count > 0)
            {
                hidden |= this._shownStatuses.Remove(id);
            }

            if (hidden)
            {
                this.RetrieveViewModel().Hide(id);
            }

            this.FirePropertyChanged(string.Empty);
        }

        public void HideAll()
        {
            CheckUiThread();

            // Both lists are emptied regardless of their contents, so ids returned earlier are
            // afterwards unknown to Hide and IsShown.
            this._shownProgresses.Clear();
            this._shownStatuses.Clear();

            this.RetrieveViewModel().HideAll();

            this.FirePropertyChanged(string.Empty);
        }

        public bool IsShown(Guid id)
        {
            CheckUiThread();

            return this._shownStatuses.Contains(id) || this._shownProgresses.Contains(id);
        }

        public bool IsAnyShown
        {
            get
            {
                CheckUiThread();

                return this._shownStatuses.Count > 0 || this._shownProgresses.Count > 0;
            }
        }

        public bool IsStatusShown
        {
            get
            {
                CheckUiThread();

                return this._shownStatuses.Count > 0;
            }
        }

        public bool IsProgressShown
        {
            get 
            {
                CheckUiThread();

                return this._shownProgresses.Count > 0;
            }
        }

        private static void CheckUiThread()
        {
            // Any call from a thread without access to the application dispatcher fails here,
            // before the lists or the view model are touched.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("StatusBarService must only be accessed on UI thread");
            }
        }

        private StatusBarViewModel RetrieveViewModel()
        {
            // Fetched on each call rather than cached. A missing context view model, or one of
            // another type, turns into null through the as cast and then throws.
            StatusBarViewModel viewModel = this._navigationRoot.GetContextViewModel(this._statusBarScopeKey, ContextKeys.StatusBar) as StatusBarViewModel;

            if (viewModel == null)
            {
                throw new InvalidOperationException("StatusBarViewModel is required, but has not been registered.");
            }

            viewModel.SetViewKey(this._statusBarViewKey);
            return viewModel;
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Copies the handler to a local so a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
