/*
 * Holds the bindable state shared by every task protocol entry: two text lines, selection and
 * press flags, an interaction-blocked flag and a set of quick-state flags. Each setter ignores an
 * unchanged value, stores the new one and raises change notifications for itself and for any
 * derived property that reads it, so bindings to the combined flags stay current. Derived types
 * call MapProperties once from their own type setup to register these properties on their
 * descriptor, and they supply EntryKind, EntryType and ReleaseResources. Dispose calls
 * ReleaseResources at most once.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    #region Using Directives

    #endregion

    public abstract class TaskProtocolEntryViewModelBase : NotifyPropertyChangedBase
    {
        #region Fields
        #region Private

        /// <summary>
        /// The two line fields keep the raw value as assigned; translation happens only when the
        /// Line1Text and Line2Text getters are read.
        /// </summary>
        private string _line1Text;
        private string _line2Text;
        private bool _isSelected;
        private bool _isPressed;
        private bool _isInteractionBlocked;
        private bool _isIntermediateState;
        private bool _isQuickStateOk;
        private bool _isQuickStateBetweenOkAndNotOk;
        private bool _isQuickStateExcluded;
        private bool _isQuickStateNotOk;

        #endregion
        #endregion

        #region Methods

        public abstract TaskProtocolEntryKind EntryKind { get; }

        public abstract string EntryType { get; }

        protected abstract void ReleaseResources();

        /// <summary>
        /// Registers every public property of this base on the derived type's descriptor. The
        /// generic constraint lets the getter lambdas reach these members through the derived type.
        /// The derived type in this document calls it from its static constructor.
        /// </summary>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : TaskProtocolEntryViewModelBase
        {
            typeDescriptor.MapProperty<string>(nameof(EntryType), vm => vm.EntryType);
            typeDescriptor.MapProperty<bool>(nameof(IsIntermediateState), vm => vm.IsIntermediateState);
            typeDescriptor.MapProperty<bool>(nameof(IsQuickStateOk), vm => vm.IsQuickStateOk);
            typeDescriptor.MapProperty<bool>(nameof(IsQuickStateNotOk), vm => vm.IsQuickStateNotOk);
            typeDescriptor.MapProperty<bool>(nameof(IsQuickStateExcluded), vm => vm.IsQuickStateExcluded);
            typeDescriptor.MapProperty<bool>(nameof(IsQuickStateBetweenOkAndNotOk), vm => vm.IsQuickStateBetweenOkAndNotOk);
            typeDescriptor.MapProperty<string>(nameof(Line1Text), vm => vm.Line1Text);
            typeDescriptor.MapProperty<string>(nameof(Line2Text), vm => vm.Line2Text);
            typeDescriptor.MapProperty<bool>(nameof(IsInteractionBlocked), vm => vm.IsInteractionBlocked);
            typeDescriptor.MapProperty<bool>(nameof(IsLine2TextSet), vm => vm.IsLine2TextSet);
            typeDescriptor.MapProperty<bool>(nameof(IsLine2TextSetOrIsInteractionBlocked), vm => vm.IsLine2TextSetOrIsInteractionBlocked);
            typeDescriptor.MapProperty<bool>(nameof(IsSelectedOrPressed), vm => vm.IsSelectedOrPressed);
            // IsSelected and IsPressed are the only mappings given a setter lambda, so only these
            // two can be written through the descriptor; every other entry here is read-only.
            typeDescriptor.MapProperty<bool>(nameof(IsSelected), vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            typeDescriptor.MapProperty<bool>(nameof(IsPressed), vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
        }

        /// <summary>
        /// Takes the untyped descriptor built by the derived type and hands it to the base class
        /// unchanged.
        /// </summary>
        protected TaskProtocolEntryViewModelBase(ITypeDescriptor typeDescriptor)
            : base(typeDescriptor)
        {
            // Intentionally left blank.
        }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// True if entry should be shown like an intermediate state until final measurement result is available.
        /// </summary>
        public bool IsIntermediateState
        {
            get => _isIntermediateState;
            // The protected setter limits changes of this flag, and of each quick-state flag
            // below, to derived classes.
            protected set
            {
                if (_isIntermediateState == value) return;

                _isIntermediateState = value;
                OnPropertyChanged(nameof(IsIntermediateState));
            }
        }

        public bool IsQuickStateOk
        {
            get => _isQuickStateOk;
            protected set
            {
                if (_isQuickStateOk == value) return;

                _isQuickStateOk = value;
                OnPropertyChanged(nameof(IsQuickStateOk));
            }
        }

        public bool IsQuickStateNotOk
        {
            get => _isQuickStateNotOk;
            protected set
            {
                if (_isQuickStateNotOk == value) return;

                _isQuickStateNotOk = value;
                OnPropertyChanged(nameof(IsQuickStateNotOk));
            }
        }

        public bool IsQuickStateExcluded
        {
            get => _isQuickStateExcluded;
            protected set
            {
                if (_isQuickStateExcluded == value) return;

                _isQuickStateExcluded = value;
                OnPropertyChanged(nameof(IsQuickStateExcluded));
            }
        }

        public bool IsQuickStateBetweenOkAndNotOk
        {
            get => _isQuickStateBetweenOkAndNotOk;
            protected set
            {
                if (_isQuickStateBetweenOkAndNotOk == value) return;

                _isQuickStateBetweenOkAndNotOk = value;
                OnPropertyChanged(nameof(IsQuickStateBetweenOkAndNotOk));
            }
        }

        public string Line1Text
        {
            // Translates on every read. The setter below compares and stores the untranslated
            // value, so the change check never involves translation.
            get => LocalizationHelper.Translate(_line1Text);
            set
            {
                if (_line1Text == value) return;

                _line1Text = value;
                OnPropertyChanged(nameof(Line1Text));
            }
        }

        public string Line2Text
        {
            get => LocalizationHelper.Translate(_line2Text);
            set
            {
                if (_line2Text == value) return;

                _line2Text = value;
                OnPropertyChanged(nameof(Line2Text));
                // IsLine2TextSet and IsLine2TextSetOrIsInteractionBlocked both read Line2Text and
                // have no setters, so their notifications must be raised here or their bindings
                // would keep stale values.
                OnPropertyChanged(nameof(IsLine2TextSet));
                OnPropertyChanged(nameof(IsLine2TextSetOrIsInteractionBlocked));
            }
        }
        public bool IsInteractionBlocked
        {
            get => _isInteractionBlocked;
            set
            {
                if (_isInteractionBlocked == value) return;

                _isInteractionBlocked = value;
                OnPropertyChanged(nameof(IsInteractionBlocked));
                // The combined flag also depends on this value, so it is notified alongside.
                OnPropertyChanged(nameof(IsLine2TextSetOrIsInteractionBlocked));
            }
        }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                // IsSelectedOrPressed has no setter of its own; this notification, and the
                // matching one in IsPressed, keep it current.
                OnPropertyChanged(nameof(IsSelectedOrPressed));
            }
        }

        public bool IsPressed
        {
            get => _isPressed;
            set
            {
                if (_isPressed == value) return;

                _isPressed = value;
                OnPropertyChanged(nameof(IsPressed));
                OnPropertyChanged(nameof(IsSelectedOrPressed));
            }
        }

        /// <summary>
        /// Computed on each read from the two flags, for example true when only IsPressed is true.
        /// </summary>
        public bool IsSelectedOrPressed => IsSelected || IsPressed;

        public bool IsLine2TextSet
        {
            // Tests the translated value returned by Line2Text rather than the raw field, so a
            // null or empty raw text yields false.
            get { return !string.IsNullOrEmpty(Line2Text); }
        }

        public bool IsLine2TextSetOrIsInteractionBlocked 
        {
            get { return IsLine2TextSet || IsInteractionBlocked; }
        }
        #endregion

        #region Protected
        /// <summary>
        /// Set only in Dispose, just before ReleaseResources runs, so derived event handlers can
        /// check it and stop working.
        /// </summary>
        protected bool IsDisposed { get; private set; }
        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Send NotifyPropertyChanged(null) to refresh all properties in the current ViewModel.
        /// </summary>
        public void RefreshAllProperties()
        {
            // Passing a null name raises a single change notification without a property name
            // instead of one notification per property.
            OnPropertyChanged((string)null);
        }

        #endregion

        #region Protected

        protected override void Dispose(bool disposing)
        {
            // Runs ReleaseResources only on the disposing path and only on the first call. The
            // flag is set before the call, so a second Dispose, even one made during
            // ReleaseResources, skips it.
            if (disposing && !IsDisposed)
            {
                IsDisposed = true;
                ReleaseResources();
            }

            // The base Dispose always runs, whatever the flag and argument.
            base.Dispose(disposing);
        }

        #endregion

        #endregion
    }
}
