/*
 * Describes one message box and drives its display. Static factories build an instance with a new
 * Guid, a MessageBoxType and the title, icon, content and workactions for that layout, and the
 * hide-workaction overloads call the matching factory and then set HideWorkaction. Show navigates
 * the navigation root to the message box context of the provider's scope, looks up the view model
 * there and hands it this box. GetViewKey asks the same provider which view renders the box's
 * type. The injected IMessageBoxUiKeysProvider therefore decides both where the box appears and
 * which view draws it, while the workactions are read by position through GetWorkaction.
 */
namespace PRIRONOR.DaVinci.Gui {
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MessageBox : IMessageBox {
        private readonly IMessageBoxUiKeysProvider _messageBoxUiKeysProvider;
        private readonly INavigationRoot _navigationRoot;
        /// <summary>
        /// NumberOfWorkactions and GetWorkaction enumerate this sequence with LINQ on every call.
        /// </summary>
        private readonly IEnumerable<Workaction> _workactions;

        /// <summary>
        /// navigationRoot and workactions pass through ParameterHelper.ThrowIfNull, while the
        /// provider is stored as given. The public properties keep their defaults until a factory's
        /// object initializer fills them.
        /// </summary>
        public MessageBox(IMessageBoxUiKeysProvider messageBoxUiKeysProvider, INavigationRoot navigationRoot,
            IEnumerable<Workaction> workactions) {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _messageBoxUiKeysProvider = messageBoxUiKeysProvider;
            _workactions = ParameterHelper.ThrowIfNull(workactions, "workactions");
        }

        /// <summary>
        /// Base factory for the Small layout. HideWorkaction stays null, so HandleHideWorkaction
        /// does nothing for a box made here. Content is a list of text areas, unlike the single
        /// string of the extra-small box.
        /// </summary>
        public static MessageBox CreateSmallMessageBox(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content,
            Action<Workaction> resultCallback) {
            return (new MessageBox(messageBoxUiKeysProvider, navigationRoot, workactions) {
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.Small,
                Title = title,
                Icon = icon,
                PrimaryWorkaction = primaryWorkaction,
                ResultCallback = resultCallback,
                Content = content
            });
        }

        /// <summary>
        /// Delegates to the base factory so both overloads share one set of values, then adds
        /// HideWorkaction, which HandleHideWorkaction later reports through ResultCallback.
        /// </summary>
        public static MessageBox CreateSmallMessageBox(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction hideWorkaction,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content,
            Action<Workaction> resultCallback) {
            var messageBox = CreateSmallMessageBox(navigationRoot, messageBoxUiKeysProvider, title, icon,
                primaryWorkaction, workactions, content, resultCallback);

            messageBox.HideWorkaction = hideWorkaction;

            return messageBox;
        }

        /// <summary>
        /// Like the Small factory but typed SmallWithLargeIcon and carrying the caller's LargeIcon,
        /// so the provider maps it to its large-icon view.
        /// </summary>
        public static MessageBox CreateSmallMessageBoxWithLargeIcon(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content,
            string largeIcon, Action<Workaction> resultCallback) {
            return (new MessageBox(messageBoxUiKeysProvider, navigationRoot, workactions) {
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.SmallWithLargeIcon,
                Title = title,
                Icon = icon,
                PrimaryWorkaction = primaryWorkaction,
                ResultCallback = resultCallback,
                Content = content,
                LargeIcon = largeIcon
            });
        }

        /// <summary>
        /// Same box as the overload above, with HideWorkaction added after creation.
        /// </summary>
        public static MessageBox CreateSmallMessageBoxWithLargeIcon(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction hideWorkaction,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content,
            string largeIcon, Action<Workaction> resultCallback) {
            var messageBox = CreateSmallMessageBoxWithLargeIcon(navigationRoot, messageBoxUiKeysProvider, title, icon,
                primaryWorkaction, workactions, content, largeIcon, resultCallback);

            messageBox.HideWorkaction = hideWorkaction;

            return messageBox;
        }

        /// <summary>
        /// Reuses the SmallWithLargeIcon type, so a busy box gets the same view key as a large-icon
        /// box. It differs only by the fixed LargeIcon name and IsBusyIndicatorShown set to true.
        /// </summary>
        public static MessageBox CreateSmallMessageBoxWithBusyIndicator(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback) {
            return (new MessageBox(messageBoxUiKeysProvider, navigationRoot, workactions) {
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.SmallWithLargeIcon,
                Title = title,
                Icon = icon,
                PrimaryWorkaction = primaryWorkaction,
                ResultCallback = resultCallback,
                Content = content,
                LargeIcon = "busy_indicator_96_re",
                IsBusyIndicatorShown = true
            });
        }

        /// <summary>
        /// Builds the same busy-indicator box as CreateSmallMessageBoxWithBusyIndicator, with
        /// AvoidButtonOverlapping also set to true. Like the other factories it only creates the
        /// box, leaving display to Show, and it has no hideWorkaction overload.
        /// </summary>
        public static MessageBox ShowBusyIndicatorMessageBoxWithOneWorkactionCentered(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction primaryWorkaction,
            IEnumerable<Workaction> workactions, IEnumerable<TextArea> content, Action<Workaction> resultCallback) {
            return (new MessageBox(messageBoxUiKeysProvider, navigationRoot, workactions) {
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.SmallWithLargeIcon,
                Title = title,
                Icon = icon,
                PrimaryWorkaction = primaryWorkaction,
                ResultCallback = resultCallback,
                Content = content,
                LargeIcon = "busy_indicator_96_re",
                IsBusyIndicatorShown = true,
                AvoidButtonOverlapping = true
            });
        }

        /// <summary>
        /// Busy-indicator box plus HideWorkaction, set after the base factory has filled everything
        /// else.
        /// </summary>
        public static MessageBox CreateSmallMessageBoxWithBusyIndicator(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction hideWorkaction,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, IEnumerable<TextArea> content,
            Action<Workaction> resultCallback) {
            var messageBox = CreateSmallMessageBoxWithBusyIndicator(navigationRoot, messageBoxUiKeysProvider, title, icon,
                primaryWorkaction, workactions, content, resultCallback);

            messageBox.HideWorkaction = hideWorkaction;

            return messageBox;
        }

        /// <summary>
        /// ExtraSmall boxes carry one string in SimpleContent and leave Content null; the other
        /// factories do the reverse.
        /// </summary>
        public static MessageBox CreateExtraSmallMessageBox(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content,
            Action<Workaction> resultCallback) {
            return (new MessageBox(messageBoxUiKeysProvider, navigationRoot, workactions) {
                Guid = Guid.NewGuid(),
                MessageBoxType = MessageBoxType.ExtraSmall,
                Title = title,
                Icon = icon,
                PrimaryWorkaction = primaryWorkaction,
                ResultCallback = resultCallback,
                SimpleContent = content
            });
        }

        public static MessageBox CreateExtraSmallMessageBox(INavigationRoot navigationRoot,
            IMessageBoxUiKeysProvider messageBoxUiKeysProvider, string title, string icon, Workaction hideWorkaction,
            Workaction primaryWorkaction, IEnumerable<Workaction> workactions, string content,
            Action<Workaction> resultCallback) {
            // Same extra-small box, with HideWorkaction added afterwards.
            var messageBox = CreateExtraSmallMessageBox(navigationRoot, messageBoxUiKeysProvider, title, icon,
                primaryWorkaction, workactions, content, resultCallback);

            messageBox.HideWorkaction = hideWorkaction;

            return messageBox;
        }

        /// <summary>
        /// Each factory call assigns a new value, so two boxes with identical text still have
        /// different Guids.
        /// </summary>
        public Guid Guid { get; private set; }
        public bool IsBusyIndicatorShown { get; private set; }
        public MessageBoxType MessageBoxType { get; private set; }
        /// <summary>
        /// Stays null unless a hideWorkaction overload created the box.
        /// </summary>
        public Workaction HideWorkaction { get; private set; }
        public Workaction PrimaryWorkaction { get; private set; }
        /// <summary>
        /// Receives the workaction chosen for the box; HandleHideWorkaction calls it with
        /// HideWorkaction.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public Action<Workaction> ResultCallback { get; private set; }
        public string Title { get; private set; }
        public string Icon { get; private set; }
        public IEnumerable<TextArea> Content { get; private set; }
        public string SimpleContent { get; private set; }
        public string LargeIcon { get; private set; }
        public bool AvoidButtonOverlapping { get; private set; }

        /// <summary>
        /// Enumerates _workactions on each read; an empty sequence gives 0.
        /// </summary>
        internal int NumberOfWorkactions {
            get { return _workactions.Count(); }
        }

        internal Workaction GetWorkaction(int index) {
            // Valid indexes run from 0 to NumberOfWorkactions - 1. With three workactions, index 3
            // fails and the message reads "must not exceed 2 (actual: 3)". With none, every index
            // fails because the upper bound is -1.
            if ((index < 0) || (index > (NumberOfWorkactions - 1))) {
                throw new ArgumentOutOfRangeException("index", StringHelper.Format(
                    "The index must not exceed {0} (actual: {1})", NumberOfWorkactions - 1, index));
            }

            // ElementAt walks the sequence again to that position, so indexes follow the order in
            // which the workactions were given.
            return _workactions.ElementAt(index);
        }

        public void Show(Action hideCallback) {
            // Navigation comes first so the view model lookup that follows reads the message box
            // context of this provider's scope. If that lookup fails, RetrieveViewModel throws
            // after the navigation has already happened.
            _navigationRoot.NavigateToContext(_messageBoxUiKeysProvider.ScopeKey,
                Navigation.ContextKeys.MessageBox);

            var vm = RetrieveViewModel();

            // The view model receives a hide action that first calls HideMessageBox and only then
            // runs the caller's hideCallback.
            vm.ShowMessageBox(this,
                () => {
                    vm.HideMessageBox();
                    hideCallback();
                });
        }

        /// <summary>
        /// Hides through the view model directly. Unlike the action handed over in Show, this does
        /// not run the hideCallback given to Show.
        /// </summary>
        public void Hide() {
            var vm = RetrieveViewModel();
            vm.HideMessageBox();
        }

        public void HandleHideWorkaction() {
            // The hide workaction is reported as the result only when both a callback and a hide
            // workaction exist; otherwise the call does nothing.
            if (ResultCallback != null && HideWorkaction != null) {
                ResultCallback(HideWorkaction);
            }
        }

        private IMessageBoxViewModel RetrieveViewModel() {
            // The as cast yields null when the lookup returns null or an object that is not an
            // IMessageBoxViewModel. Both cases end in InvalidOperationException.
            var vm = _navigationRoot.GetContextViewModel(_messageBoxUiKeysProvider.ScopeKey,
                Navigation.ContextKeys.MessageBox) as IMessageBoxViewModel;
            if (vm == null) {
                throw new InvalidOperationException("MessageBoxViewModel is required, but has not been registered.");
            }

            return vm;
        }

        public string GetViewKey() {
            // The provider decides the view. MessageBoxUiKeysProviderElevatedLogin, for example,
            // throws ArgumentOutOfRangeException here for any type other than ExtraSmall.
            var viewKey = _messageBoxUiKeysProvider.GetViewKey(this.MessageBoxType);
            return viewKey;
        }
    }
}
