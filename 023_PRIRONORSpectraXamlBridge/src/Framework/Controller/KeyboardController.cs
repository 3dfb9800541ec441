namespace PRIRONOR.Spectra.XamlBridge.Framework.Controller
{
    #region Using Directives

    using System;
    using System.Runtime.InteropServices;

    using PRIRONOR.Spectra.XamlBridge.Bridge;
    using PRIRONOR.Spectra.XamlBridge.Bridge.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    using KeyboardEditState = PRIRONOR.Spectra.XamlBridge.Bridge.Base.KeyboardEditState;

    #endregion

    /// <summary>
    ///     The keyboard controller.
    /// </summary>
    internal class KeyboardController : IDisposable
    {
        #region Static Fields

        /// <summary>
        ///     The _instance.
        /// </summary>
        private static KeyboardController _instance;

        #endregion

        #region Fields

        /// <summary>
        ///     The _view bridge.
        /// </summary>
        private readonly IViewBridge _viewBridge;

        /// <summary>
        ///     The _active data context.
        /// </summary>
        private NotifyPropertyChangedBase _activeDataContext;

        /// <summary>
        ///     The _active keyboard type.
        /// </summary>
        private string _activeKeyboardType;

        /// <summary>
        ///     The _disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        ///     The _deactivated.
        /// </summary>
        private bool _deactivated = false;

        /// <summary>
        /// The _sound resource.
        /// </summary>
        private GCHandle _soundResource;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="KeyboardController" /> class.
        /// </summary>
        /// <param name="viewBridge">
        ///     The view bridge.
        /// </param>
        private KeyboardController(IViewBridge viewBridge)
        {
            // The bridge is fixed for the lifetime of this controller. Instance supplies whatever
            // BridgeRoot.ViewBridge holds at first access.
            _viewBridge = viewBridge;
        }

        /// <summary>
        ///     Finalizes an instance of the <see cref="KeyboardController" /> class.
        /// </summary>
        ~KeyboardController()
        {
            Dispose(false);
        }

        #endregion

        #region Public Events

        /// <summary>
        ///     Raised when the keyboard should switch to another text entry.
        /// </summary>
        public event EventHandler<KeyboardNavigationEventArgs> NavigateToKeyboardEvent;

        /// <summary>
        ///     Raised when text input has been validated.
        /// </summary>
        public event EventHandler<KeyboardValidationEventArgs> ValidatedEvent;

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the singleton instance of the keyboard controller.
        /// </summary>
        public static KeyboardController Instance
        {
            // The instance is created lazily without locking. Dispose clears the field, so the
            // next access builds a fresh controller on the current bridge.
            get { return _instance ?? (_instance = new KeyboardController(BridgeRoot.ViewBridge)); }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Notifies a text editing view model of its activation, allowing the virtual keyboard to feed input to the
        /// view model.
        /// </summary>
        /// <param name="dataContext">
        ///     The data context describing the type of text input the user is about to enter.
        /// </param>
        /// <param name="keyboardType">
        ///     A descriptor of the keyboard layout that should be used to support text entry into the
        /// provided view model.
        /// </param>
        /// <param name="tag">
        ///     The tag.
        /// </param>
        public void ActivateEditing(NotifyPropertyChangedBase dataContext, string keyboardType, NotifyPropertyChangedBase tag)
        {
            // When switching entries, the previous context ends its edit and the bridge is marked
            // inactive before the new context becomes active.
            if (_activeDataContext != null)
            {
                _activeDataContext.EndEdit();

                _viewBridge.KeyboardSetEditState(KeyboardEditState.Inactive);

                // The keyboard is hidden only when the layout changes. With the same layout it
                // stays visible and the following Show event re-targets it.
                if (_activeKeyboardType != keyboardType)
                {
                    this.HideKeyboard();
                }
            }

            // Show is raised before the fields are updated, so a handler that calls Validate
            // during the event still reaches the previous context.
            RaiseNavigationEvent(keyboardType, KeyboardActionType.Show, dataContext, tag);
            _activeDataContext = dataContext;
            _activeKeyboardType = keyboardType;
            // Clearing the flag makes a later OnCloseKeyboard cancel this session.
            _deactivated = false;

            // BeginEdit needs a non-null context. Passing a null dataContext makes it throw a
            // NullReferenceException.
            this.BeginEdit();
        }

        /// <summary>
        /// Asks the active data context to validate its input.
        /// </summary>
        /// <param name="textBoxName">
        /// The name of the text box whose input is validated.
        /// </param>
        /// <param name="text">
        /// The text to validate.
        /// </param>
        /// <param name="intermediate">
        /// A value indicating whether the validation is done on intermediate input or not.
        /// </param>
        /// <returns>
        /// True, when the input applies to the validation scheme that the data context operates with; false, otherwise.
        /// </returns>
        public bool Validate(string textBoxName, string text, bool intermediate)
        {
            // With no active context, input is accepted and no ValidatedEvent is raised.
            if (_activeDataContext != null)
            {
                var result = _activeDataContext.Validate(textBoxName, text, intermediate);

                this.RaiseValidationEvent(textBoxName, text, intermediate, result);

                return result;
            }

            return true;
        }

        /// <summary>
        ///     The deactivate editing.
        /// </summary>
        public void DeactivateEditing()
        {
            EndEdit(true);
        }

        /// <summary>
        ///     The begin edit.
        /// </summary>
        public void BeginEdit()
        {
            _viewBridge.KeyboardSetEditState(KeyboardEditState.Active);
            // The bridge is set active before the context is told to begin editing.
            _activeDataContext.BeginEdit();
        }

        /// <summary>
        ///     The hide keyboard.
        /// </summary>
        public void HideKeyboard()
        {
            // The Hide event carries an empty identifier and a null context and tag.
            RaiseNavigationEvent(string.Empty, KeyboardActionType.Hide, null, null);
        }

        /// <summary>
        ///     The end edit.
        /// </summary>
        /// <param name="hideKeyboard">
        ///     A value indicating whether the keyboard is hidden.
        /// </param>
        public void EndEdit(bool hideKeyboard)
        {
            // The active context is neither ended nor cleared here; OnEndEdit does that. The flag
            // stops OnCloseKeyboard from cancelling afterwards.
            _deactivated = true;
            
            _viewBridge.KeyboardSetEditState(KeyboardEditState.Inactive);

            if (hideKeyboard)
            {
                this.HideKeyboard();
            }

            // With the type cleared, a following ActivateEditing sees null, which differs from any
            // layout, and hides the keyboard before showing it again.
            _activeKeyboardType = null;
        }

        /// <summary>
        ///     The on end edit.
        /// </summary>
        public void OnEndEdit()
        {
            // This does nothing when no context is active, so repeated calls end the context only
            // once.
            if (_activeDataContext != null)
            {
                _activeDataContext.EndEdit();
                _activeDataContext = null;
            }
        }

        /// <summary>
        ///     The cancel edit.
        /// </summary>
        public void CancelEdit()
        {
            // The order here is to hide the keyboard, mark the bridge as canceled, and then let
            // the context discard its changes.
            _deactivated = true;

            this.HideKeyboard();

            _viewBridge.KeyboardSetEditState(KeyboardEditState.Canceled);

            if (_activeDataContext != null)
            {
                _activeDataContext.CancelEdit();
            }

            _activeDataContext = null;
            _activeKeyboardType = null;
        }

        /// <summary>
        ///     The input.
        /// </summary>
        /// <param name="value">
        ///     The value.
        /// </param>
        public void Insert(string value)
        {
            _viewBridge.KeyboardInsert(value);
        }

        /// <summary>
        ///     The remove value left.
        /// </summary>
        /// <param name="count">
        ///     The count.
        /// </param>
        public void RemoveValueLeft(int count)
        {
            _viewBridge.KeyboardControlBackspace(count);
        }

        /// <summary>
        ///     The move cursor right.
        /// </summary>
        /// <param name="count">
        ///     The count.
        /// </param>
        public void MoveCursorRight(int count)
        {
            _viewBridge.KeyboardControlMoveCursorRight(count);
        }

        /// <summary>
        ///     The move cursor left.
        /// </summary>
        /// <param name="count">
        ///     The count.
        /// </param>
        public void MoveCursorLeft(int count)
        {
            _viewBridge.KeyboardControlMoveCursorLeft(count);
        }

        /// <summary>
        ///     The move cursor up.
        /// </summary>
        /// <param name="count">
        ///     The count.
        /// </param>
        public void MoveCursorUp(int count)
        {
            _viewBridge.KeyboardControlMoveCursorUp(count);
        }

        /// <summary>
        ///     The move cursor down.
        /// </summary>
        /// <param name="count">
        ///     The count.
        /// </param>
        public void MoveCursorDown(int count)
        {
            _viewBridge.KeyboardControlMoveCursorDown(count);
        }

        /// <summary>
        ///     The set screen height.
        /// </summary>
        /// <param name="height">
        ///     The height.
        /// </param>
        public void SetScreenHeight(int height)
        {
            _viewBridge.KeyboardControlSetScreenHeight(height);
        }

        /// <summary>
        ///     The suspend.
        /// </summary>
        public void Suspend()
        {
            _viewBridge.KeyboardControlSuspend();
        }

        /// <summary>
        ///     The resume.
        /// </summary>
        public void Resume()
        {
            _viewBridge.KeyboardControlResume();
        }

        /// <summary>
        ///     The set text.
        /// </summary>
        /// <param name="text">
        ///     The text.
        /// </param>
        public void SetText(string text)
        {
            _viewBridge.KeyboardControlSetText(text);
        }

        /// <summary>
        ///     Raises the navigation event.
        /// </summary>
        /// <param name="keyboardIdentifier">
        ///     The keyboard identifier.
        /// </param>
        /// <param name="type">
        ///     The type.
        /// </param>
        /// <param name="dataContext">
        ///     The data context.
        /// </param>
        /// <param name="tag">
        ///     The tag.
        /// </param>
        private void RaiseNavigationEvent(
            string keyboardIdentifier, 
            KeyboardActionType type, 
            NotifyPropertyChangedBase dataContext, 
            NotifyPropertyChangedBase tag)
        {
            // A local copy is used so an unsubscribe between the null check and the call cannot
            // null the delegate. The sender is the type, not this instance, unlike ValidatedEvent.
            var ev = this.NavigateToKeyboardEvent;
            if (ev != null)
            {
                ev(
                   typeof(KeyboardController), 
                   new KeyboardNavigationEventArgs(
                       keyboardIdentifier: keyboardIdentifier, 
                       keyboardActionType: type, 
                       dataContext: dataContext, 
                       tag: tag));
            }
        }

        /// <summary>
        /// Raises the validation event.
        /// </summary>
        /// <param name="textBoxName">
        /// Name of the text box.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="intermediate">
        /// if set to <c>true</c> [intermediate].
        /// </param>
        /// <param name="result">
        /// if set to <c>true</c> [result].
        /// </param>
        private void RaiseValidationEvent(string textBoxName, string text, bool intermediate, bool result)
        {
            var ev = this.ValidatedEvent;
            if (ev != null)
            {
                ev(this, new KeyboardValidationEventArgs(textBoxName, text, intermediate, result));
            }
        }

        /// <summary>
        ///     The reverse sign.
        /// </summary>
        public void ReverseSign()
        {
            _viewBridge.KeyboardControlReverseSign();
        }

        /// <summary>
        ///     The discard changes.
        /// </summary>
        public void DiscardChanges()
        {
            _viewBridge.KeyboardControlDiscardChanges();
        }

        /// <summary>
        ///     The dispose.
        /// </summary>
        /// <param name="disposing">
        ///     The disposing.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return early.
            if (_disposed)
            {
                return;
            }

            // Clearing the singleton lets Instance build a new controller on next access.
            _instance = null;
            if (_soundResource.IsAllocated)
            {
                _soundResource.Free();
            }

            this._disposed = true;
        }

        /// <summary>
        ///     The dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Only the public Dispose marks the bridge edit state as canceled; the finalizer path
            // does not touch the bridge.
            this._viewBridge.KeyboardSetEditState(KeyboardEditState.Canceled);
            _instance = null;
            if (_soundResource.IsAllocated)
            {
                _soundResource.Free();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The on close keyboard.
        /// </summary>
        public void OnCloseKeyboard()
        {
            // This cancels only while a session is still live. After EndEdit or CancelEdit it does
            // nothing, so a close notification cannot cancel twice.
            if (!_deactivated)
            {
                this.CancelEdit();
            }
        }

        /// <summary>
        /// The hide keyboard.
        /// </summary>
        /// <param name="confirmInput">
        /// The confirm input.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool HideKeyboard(bool confirmInput)
        {
            // Without confirmation the edit is canceled and true is returned without asking the
            // bridge. With confirmation the bridge's answer is returned.
            if (!confirmInput)
            {
                this.CancelEdit();

                return true;
            }

            return this._viewBridge.KeyboardControlHide();
        }

        /// <summary>
        /// The hide long press popup.
        /// </summary>
        public void HideLongPressPopup()
        {
            this._viewBridge.KeyboardControlHideLongPressPopup();
        }

        public void DisableKeyPressSound()
        {
            this._viewBridge.KeyboardDisableKeyPressSound();
            // The bridge is told to stop the sound before the pinned buffer is released.
            if (this._soundResource.IsAllocated)
            {
                this._soundResource.Free();
            }
        }

        public void EnableKeyPressSound(byte[] soundResource)
        {
            // Pinning keeps the array at a fixed address until DisableKeyPressSound or Dispose
            // frees the handle.
            this._soundResource = GCHandle.Alloc(soundResource, GCHandleType.Pinned);
            this._viewBridge.KeyboardEnableKeyPressSound(soundResource);
        }

        public string GetSelectedItem()
        {
            return _viewBridge.KeyboardGetSelectedItem();
        }

        #endregion
    }
}
