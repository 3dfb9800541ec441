/*
 * Provides the shared logic of a details view model for one weighing result item in a task
 * protocol, turning the item and its task into bindable flags, texts and two nested result view
 * models. A caller hands an item to UpdateEntryDetails, which subscribes to the item's
 * PropertyChanged and fills every property; later item changes arrive through
 * OnItemPropertyChanged, are moved onto the GUI worker, and refresh either one group of properties
 * or all of them. The exclusion comment is the only value written back: a valid edit goes to the
 * item and is saved through the weighing task facade. Reads and writes of the item run inside a
 * LockScope on ServiceLock.Instance, and disposal unsubscribes from the item and disposes both
 * nested result view models.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class TaskProtocolWeighingItemEntryDetailsViewModelBase : NotifyPropertyChangedBase
    {
        #region Construction and Destruction

        protected TaskProtocolWeighingItemEntryDetailsViewModelBase(ITypeDescriptor typeDescriptor) : base(typeDescriptor)
        {
            // The GUI worker is looked up by the name "GuiWorker"; OnItemPropertyChanged uses it
            // to check and switch threads.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

            // The numbers 1 and 2 tell the two nested view models which weighing step they show;
            // both are created here for every instance, even when the item has no second step.
            FirstWeighingResult = new TaskProtocolWeighingResultEntryDetailsViewModel(1);
            SecondWeighingResult = new TaskProtocolWeighingResultEntryDetailsViewModel(2);

            // Checks the text box against the same 500-character limit that the ExclusionComment
            // setter applies, passing the intermediate flag through unchanged.
            RegisterValidator("ExclusionCommentTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, MaxExclusionCommentTextLength, intermediate));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag makes a second Dispose(true) skip ReleaseResources, so the nested view
                // models are disposed only once; base.Dispose still runs on every call.
                if (!_disposed)
                {
                    _disposed = true;

                    ReleaseResources();
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void ReleaseResources()
        {
            // Release references to beans
            _guiWorker = null;
            _weighingTaskApplicationFacade = null;

            Task = null;
            // Going through the Item setter rather than clearing the field also removes the
            // PropertyChanged subscription on the old item.
            Item = null;

            // Dispose member objects, if created by constructor
            if (FirstWeighingResult != null)
            {
                FirstWeighingResult.Dispose();
                FirstWeighingResult = null;
            }

            // Dispose member objects, if created by constructor
            if (SecondWeighingResult != null)
            {
                SecondWeighingResult.Dispose();
                SecondWeighingResult = null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Derived view models call this with their own descriptor so the shared properties are
        /// bound under these names, which must match the strings passed to OnPropertyChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "C1502")]
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor)
            where TViewModel : TaskProtocolWeighingItemEntryDetailsViewModelBase
        {
            typeDescriptor.MapProperty("IsSecondWeighingStepRequired", vm => vm.IsSecondWeighingStepRequired);

            typeDescriptor.MapProperty("FirstWeighingResult", vm => vm.FirstWeighingResult);
            typeDescriptor.MapProperty("SecondWeighingResult", vm => vm.SecondWeighingResult);

            typeDescriptor.MapProperty("IsQuickStateUndefined", vm => vm.IsQuickStateUndefined);
            typeDescriptor.MapProperty("IsQuickStateOk", vm => vm.IsQuickStateOk);
            typeDescriptor.MapProperty("IsQuickStateNotOk", vm => vm.IsQuickStateNotOk);
            typeDescriptor.MapProperty("IsQuickStateExcluded", vm => vm.IsQuickStateExcluded);
            typeDescriptor.MapProperty("IsQuickStateBetweenOkAndNotOk", vm => vm.IsQuickStateBetweenOkAndNotOk);

            typeDescriptor.MapProperty("IsResultIdSectionVisible", vm => vm.IsResultIdSectionVisible);
            typeDescriptor.MapProperty("HasResultIdentifier1", vm => vm.HasResultIdentifier1);
            typeDescriptor.MapProperty("ResultIdentifier1Name", vm => vm.ResultIdentifier1Name);
            typeDescriptor.MapProperty("ResultIdentifier1Value", vm => vm.ResultIdentifier1Value);
            typeDescriptor.MapProperty("HasResultIdentifier2", vm => vm.HasResultIdentifier2);
            typeDescriptor.MapProperty("ResultIdentifier2Name", vm => vm.ResultIdentifier2Name);
            typeDescriptor.MapProperty("ResultIdentifier2Value", vm => vm.ResultIdentifier2Value);
            typeDescriptor.MapProperty("HasResultIdentifier3", vm => vm.HasResultIdentifier3);
            typeDescriptor.MapProperty("ResultIdentifier3Name", vm => vm.ResultIdentifier3Name);
            typeDescriptor.MapProperty("ResultIdentifier3Value", vm => vm.ResultIdentifier3Value);

            // ExclusionComment is the only mapping here with a setter, so it is the only property
            // the view can write back.
            typeDescriptor.MapProperty("ExclusionComment", vm => vm.ExclusionComment, (vm, value) => vm.ExclusionComment = value);
        }

        /// <summary>
        /// Updates properties. Should be overriden by derived classes to update specific properties.
        /// </summary>
        protected abstract void OnUpdateAllProperties();

        #endregion

        #region Properties

        protected IWeighingTask Task { get; private set; }

        /// <summary>
        /// The item whose details are shown; while it is set, this view model listens to its
        /// PropertyChanged event.
        /// </summary>
        protected IWeighingResultItem Item
        {
            get { return _item; }
            private set
            {
                // The reference check stops a reassignment of the same item from subscribing the
                // handler a second time.
                if (_item != value)
                {
                    if (_item != null)
                    {
                        _item.PropertyChanged -= OnItemPropertyChanged;
                    }

                    _item = value;

                    if (_item != null)
                    {
                        _item.PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Bound to the result of the first weighing step; UpdateResultProperties refreshes it on
        /// every full update.
        /// </summary>
        public TaskProtocolWeighingResultEntryDetailsViewModel FirstWeighingResult { get; private set; }
        /// <summary>
        /// Refreshed only while IsSecondWeighingStepRequired is true; otherwise it keeps whatever
        /// values it last held.
        /// </summary>
        public TaskProtocolWeighingResultEntryDetailsViewModel SecondWeighingResult { get; private set; }

        public bool IsSecondWeighingStepRequired
        {
            get { return _isSecondWeighingStepRequired; }
            protected set
            {
                if (_isSecondWeighingStepRequired != value)
                {
                    _isSecondWeighingStepRequired = value;
                    OnPropertyChanged("IsSecondWeighingStepRequired");
                }
            }
        }

        /// <summary>
        /// The five quick-state flags are set together in UpdateQuickStateProperties, and at most
        /// one of them is true at a time.
        /// </summary>
        public bool IsQuickStateUndefined
        {
            get { return _isQuickStateUndefined; }
            private set
            {
                if (_isQuickStateUndefined != value)
                {
                    _isQuickStateUndefined = value;
                    OnPropertyChanged("IsQuickStateUndefined");
                }
            }
        }

        public bool IsQuickStateOk
        {
            get { return _isQuickStateOk; }
            private set
            {
                if (_isQuickStateOk != value)
                {
                    _isQuickStateOk = value;
                    OnPropertyChanged("IsQuickStateOk");
                }
            }
        }

        public bool IsQuickStateNotOk
        {
            get { return _isQuickStateNotOk; }
            private set
            {
                if (_isQuickStateNotOk != value)
                {
                    _isQuickStateNotOk = value;
                    OnPropertyChanged("IsQuickStateNotOk");
                }
            }
        }

        public bool IsQuickStateExcluded
        {
            get { return _isQuickStateExcluded; }
            private set
            {
                if (_isQuickStateExcluded != value)
                {
                    _isQuickStateExcluded = value;
                    OnPropertyChanged("IsQuickStateExcluded");
                }
            }
        }

        public bool IsQuickStateBetweenOkAndNotOk
        {
            get { return _isQuickStateBetweenOkAndNotOk; }
            private set
            {
                if (_isQuickStateBetweenOkAndNotOk != value)
                {
                    _isQuickStateBetweenOkAndNotOk = value;
                    OnPropertyChanged("IsQuickStateBetweenOkAndNotOk");
                }
            }
        }

        /// <summary>
        /// The text shown is the translated item comment; the setter never stores the new text
        /// itself, so the displayed value changes only when UpdateExclusionComment reads it back
        /// from the item.
        /// </summary>
        public string ExclusionComment
        {
            get { return _exclusionComment; }
            set
            {
                if (_exclusionComment != value)
                {
                    // ValidateTextLength gives back a non-empty message when the text is too long,
                    // and that message is taken as the failure case.
                    if (!String.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, MaxExclusionCommentTextLength)))
                    {
                        // Text that is too long is rejected. Because the field is unchanged,
                        // raising the notification later makes bindings read the stored comment
                        // again, so the control shows the last accepted value.
                        Application.Current.Dispatcher.BeginInvoke(
                            () =>
                            {
                                if (!IsDisposed)
                                {
                                    OnPropertyChanged("ExclusionComment");
                                }
                            });
                    }
                    else
                    {
                        using (new LockScope(ServiceLock.Instance))
                        {
                            // The save is skipped when the text equals the stored comment or its
                            // translation, so writing back the translated text that was shown does
                            // not overwrite the stored comment. With no item, the edit is dropped.
                            if ((_item != null) && (_item.Comment != value) && ((_item.Comment == null) || (LocalizationHelper.Translate(_item.Comment) != value)))
                            {
                                _item.Comment = value;

                                // Only the item's task is passed for saving.
                                _weighingTaskApplicationFacade.SaveChanges(new[] { Task });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visibility follows the first identifier only; since HasResultIdentifier1 also raises
        /// this name, an override that depends on other values must raise the change itself.
        /// </summary>
        public virtual bool IsResultIdSectionVisible
        {
            get { return HasResultIdentifier1; }
        }

        public bool HasResultIdentifier1
        {
            get { return _hasResultIdentifier1; }
            private set
            {
                if (_hasResultIdentifier1 != value)
                {
                    _hasResultIdentifier1 = value;
                    OnPropertyChanged("HasResultIdentifier1");
                    // The section's visibility depends on this flag, so both notifications are
                    // raised together.
                    OnPropertyChanged("IsResultIdSectionVisible");
                }
            }
        }

        public string ResultIdentifier1Name
        {
            get { return _resultIdentifier1Name; }
            private set
            {
                if (_resultIdentifier1Name != value)
                {
                    _resultIdentifier1Name = value;
                    OnPropertyChanged("ResultIdentifier1Name");
                }
            }
        }

        public string ResultIdentifier1Value
        {
            get { return _resultIdentifier1Value; }
            private set
            {
                if (_resultIdentifier1Value != value)
                {
                    _resultIdentifier1Value = value;
                    OnPropertyChanged("ResultIdentifier1Value");
                }
            }
        }

        public bool HasResultIdentifier2
        {
            get { return _hasResultIdentifier2; }
            private set
            {
                if (_hasResultIdentifier2 != value)
                {
                    _hasResultIdentifier2 = value;
                    OnPropertyChanged("HasResultIdentifier2");
                }
            }
        }

        public string ResultIdentifier2Name
        {
            get { return _resultIdentifier2Name; }
            private set
            {
                if (_resultIdentifier2Name != value)
                {
                    _resultIdentifier2Name = value;
                    OnPropertyChanged("ResultIdentifier2Name");
                }
            }
        }

        public string ResultIdentifier2Value
        {
            get { return _resultIdentifier2Value; }
            private set
            {
                if (_resultIdentifier2Value != value)
                {
                    _resultIdentifier2Value = value;
                    OnPropertyChanged("ResultIdentifier2Value");
                }
            }
        }

        public bool HasResultIdentifier3
        {
            get { return _hasResultIdentifier3; }
            private set
            {
                if (_hasResultIdentifier3 != value)
                {
                    _hasResultIdentifier3 = value;
                    OnPropertyChanged("HasResultIdentifier3");
                }
            }
        }

        public string ResultIdentifier3Name
        {
            get { return _resultIdentifier3Name; }
            private set
            {
                if (_resultIdentifier3Name != value)
                {
                    _resultIdentifier3Name = value;
                    OnPropertyChanged("ResultIdentifier3Name");
                }
            }
        }

        public string ResultIdentifier3Value
        {
            get { return _resultIdentifier3Value; }
            private set
            {
                if (_resultIdentifier3Value != value)
                {
                    _resultIdentifier3Value = value;
                    OnPropertyChanged("ResultIdentifier3Value");
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Besides the base handling, a validation message left on screen by the comment text box
        /// is hidden when editing is cancelled.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            GuiValidationHelper.HideValidationMessageIfShown();
        }

        #endregion

        #region API

        /// <summary>
        /// Main entry point. The item must not be null, because its Task is read right away.
        /// Binding the item and filling every property happen in one lock scope, so an item change
        /// cannot be handled halfway through.
        /// </summary>
        public void UpdateEntryDetails(IWeighingResultItem weighingResultItem)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                Item = weighingResultItem;
                Task = Item.Task;

                UpdateAllProperties();
            }
        }

        #endregion

        #region Property update logic

        /// <summary>
        /// Refreshes every property group from Item and Task; the handler for item changes also
        /// falls back to this for any property it does not handle one by one.
        /// </summary>
        private void UpdateAllProperties()
        {
            UpdateQuickStateProperties();
            UpdateExclusionComment();
            UpdateResultIdentifierProperties();
            UpdateResultProperties();
            OnUpdateAllProperties();
        }

        /// <summary>
        /// Each flag's setter raises a change only when the value really changes. Going from Ok to
        /// NotOk, Ok turns false before NotOk turns true, so both are briefly false.
        /// </summary>
        private void UpdateQuickStateProperties()
        {
            var newQuickState = Item.QuickState;
            IsQuickStateUndefined = (newQuickState == QuickState.Undefined);
            IsQuickStateOk = (newQuickState == QuickState.Ok);
            IsQuickStateNotOk = (newQuickState == QuickState.NotOk);
            IsQuickStateExcluded = (newQuickState == QuickState.Excluded);
            IsQuickStateBetweenOkAndNotOk = (newQuickState == QuickState.BetweenOkAndNotOk);
        }

        private void UpdateExclusionComment()
        {
            var exclusionComment = _exclusionComment;
            // A missing item or comment gives an empty string, never null, so the view never shows
            // a null text.
            var newExclusionComment = (_item == null) || (_item.Comment == null) ? String.Empty : LocalizationHelper.Translate(_item.Comment);
            if (exclusionComment != newExclusionComment)
            {
                _exclusionComment = newExclusionComment;
                OnPropertyChanged("ExclusionComment");
            }
        }

        /// <summary>
        /// Identifiers are shown cumulatively by count: with ResultIdCount 2, identifiers 1 and 2
        /// get translated names and values, and identifier 3 is cleared to empty strings with its
        /// flag false.
        /// </summary>
        private void UpdateResultIdentifierProperties()
        {
            var method = Task.Method;

            if ((Item != null) && (method.ResultIdCount >= 1))
            {
                HasResultIdentifier1 = true;
                ResultIdentifier1Name = LocalizationHelper.Translate(method.ResultIdName1);
                // An empty identifier value is shown as "---" so the row is not blank.
                ResultIdentifier1Value = String.IsNullOrEmpty(Item.ResultIdValue1) ? "---" : LocalizationHelper.Translate(Item.ResultIdValue1);
            }
            else
            {
                HasResultIdentifier1 = false;
                ResultIdentifier1Name = String.Empty;
                ResultIdentifier1Value = String.Empty;
            }

            if ((Item != null) && (method.ResultIdCount >= 2))
            {
                HasResultIdentifier2 = true;
                ResultIdentifier2Name = LocalizationHelper.Translate(method.ResultIdName2);
                ResultIdentifier2Value = String.IsNullOrEmpty(Item.ResultIdValue2) ? "---" : LocalizationHelper.Translate(Item.ResultIdValue2);
            }
            else
            {
                HasResultIdentifier2 = false;
                ResultIdentifier2Name = String.Empty;
                ResultIdentifier2Value = String.Empty;
            }

            if ((Item != null) && (method.ResultIdCount >= 3))
            {
                HasResultIdentifier3 = true;
                ResultIdentifier3Name = LocalizationHelper.Translate(method.ResultIdName3);
                ResultIdentifier3Value = String.IsNullOrEmpty(Item.ResultIdValue3) ? "---" : LocalizationHelper.Translate(Item.ResultIdValue3);
            }
            else
            {
                HasResultIdentifier3 = false;
                ResultIdentifier3Name = String.Empty;
                ResultIdentifier3Value = String.Empty;
            }
        }

        /// <summary>
        /// The first step is always refreshed from Item.Result; the second step depends on whether
        /// the item also implements the second-step interface.
        /// </summary>
        private void UpdateResultProperties()
        {
            // Result from first weighing step

            FirstWeighingResult.UpdateItemProperties(Item);
            FirstWeighingResult.UpdateResultProperties(Item.Result);

            // Result from second weighing step (if defined)

            var itemWithSecondStep = Item as IWeighingResultItemWithSecondStep;
            // Having a second step is decided only by the item's runtime type, not by any setting
            // on the task or method.
            IsSecondWeighingStepRequired = (itemWithSecondStep != null);

            if (IsSecondWeighingStepRequired)
            {
                SecondWeighingResult.UpdateItemProperties(Item);
                SecondWeighingResult.UpdateResultProperties(itemWithSecondStep.ResultOfSecondWeighingStep);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles change events raised by the current item, which can come from any thread.
        /// </summary>
        private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Events still arriving after disposal are dropped, which includes calls queued to the
            // GUI worker before disposal.
            if (_disposed)
            {
                return;
            }

            // Off the GUI thread, the same handler with the same arguments is queued to the GUI
            // worker, so the update logic below runs only on the GUI worker.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnItemPropertyChanged(sender, e));
            }
            else
            {
                // Ignore properties not affecting the gui

                if ((e.PropertyName == "HasChanged") || (e.PropertyName == "IsTemporary"))
                {
                    return;
                }

                // Ignore Excluded as the item gets removed from the data grid when it is excluded

                if (e.PropertyName == "Excluded")
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // A disposed item can no longer be read, so no property is refreshed from it.
                    if (Item.IsDisposed)
                    {
                        // Item is no longer available, fast exit.

                        return;
                    }

                    // QuickState and Comment each refresh only their own group; any other property
                    // name triggers a full update, including OnUpdateAllProperties in derived
                    // classes.
                    switch (e.PropertyName)
                    {
                        case "QuickState":
                            UpdateQuickStateProperties();
                            break;

                        case "Comment":
                            UpdateExclusionComment();
                            break;

                        default:
                            UpdateAllProperties();
                            break;
                    }
                }
            }
        }

        #endregion

        #region Private data

        /// <summary>
        /// Used both by the text-box validator registered in the constructor and by the
        /// ExclusionComment setter, so the two checks stay in step.
        /// </summary>
        private const int MaxExclusionCommentTextLength = 500;

        /// <summary>
        /// Set once by Dispose(true); guards ReleaseResources and the item change handler.
        /// </summary>
        private bool _disposed;
        private bool _hasResultIdentifier1;
        private string _resultIdentifier1Name;
        private string _resultIdentifier1Value;
        private bool _hasResultIdentifier2;
        private string _resultIdentifier2Name;
        private string _resultIdentifier2Value;
        private bool _hasResultIdentifier3;
        private string _resultIdentifier3Name;
        private string _resultIdentifier3Value;
        private bool _isQuickStateUndefined;
        private bool _isQuickStateOk;
        private bool _isQuickStateNotOk;
        private bool _isQuickStateExcluded;
        private string _exclusionComment;
        private bool _isSecondWeighingStepRequired;
        private bool _isQuickStateBetweenOkAndNotOk;

        // Beans

        private IWorker _guiWorker;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        // Update data

        private IWeighingResultItem _item;

        #endregion
    }
}
