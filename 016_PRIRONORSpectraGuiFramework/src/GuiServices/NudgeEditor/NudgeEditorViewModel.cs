/*
 * Drives the nudge editor screen. It holds one QuickEditNumberViewModel per edited number, tracks
 * which one is selected, and supplies localized captions plus a count of changed numbers.
 * Initialize must run before the context is entered. It rebuilds the list, subscribes to each
 * item's ValueChanged so the changes text updates, and resets the selection to the first item.
 * Confirm leaves the context and keeps the edits, while Cancel first restores each item's original
 * value. A culture change re-raises every localized text property, and Dispose removes both kinds
 * of event subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using ArgumentException = System.ArgumentException;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using InvalidOperationException = System.InvalidOperationException;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public class NudgeEditorViewModel : NavigatableViewModel
    {
        /// <summary>
        /// One descriptor is shared by all instances and passed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<NudgeEditorViewModel> TypeDescriptor = GetTypeDescriptor<NudgeEditorViewModel>();

        private readonly ILocalizationManager _localizationManager;
        private readonly INudgeEditorService _nudgeEditorService;
        /// <summary>
        /// Set only by Initialize, and OnEnterContext reads it, so Initialize must be called before
        /// the context is entered.
        /// </summary>
        private INudgeEditorViewManager _viewManager;
        private string _title;
        /// <summary>
        /// Starts at 0. The property setter keeps it inside the current list.
        /// </summary>
        private int _selectedQuickEditNumberIndex;
        private bool _disposed;
        private bool _isQuickEditDropDownOpen;

        public NudgeEditorViewModel(IContext context, INavigationRoot navigationRoot, ILocalizationManager localizationManager, INudgeEditorService nudgeEditorService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _localizationManager = localizationManager;
            // The subscription lasts for the object's lifetime and is removed in Dispose on both
            // disposal paths.
            _localizationManager.CultureChanged += OnCultureChanged;
            _nudgeEditorService = nudgeEditorService;
            QuickEditNumbers = new ObservableCollection<QuickEditNumberViewModel>();
            ConfirmCommand = new RelayCommand(OnConfirm);
            CancelCommand = new RelayCommand(OnCancel);
        }

        public virtual void Initialize(INudgeEditorViewManager viewManager, string title, IEnumerable<INumber> numbers, object userParameter)
        {
            // All numbers are validated before any field changes, so an invalid number leaves the
            // previous state untouched.
            NumberValidator.ValidateNumbers(numbers);

            UserParameter = userParameter;
            _viewManager = ParameterHelper.ThrowIfNull(viewManager, "viewManager");
            _title = title;

            // Copying to a list enumerates the sequence once more, after validation.
            var numberList = numbers.ToList();
            // An empty sequence is rejected here, after UserParameter, the view manager and the
            // title have already been replaced.
            if (numberList == null || numberList.Count < 1)
            {
                throw new ArgumentException("At least one number must be provided", "numbers");
            }

            // The old items are unsubscribed before the list is cleared, so discarded items no
            // longer trigger change-count updates here.
            foreach (QuickEditNumberViewModel quickEditNumber in QuickEditNumbers)
            {
                quickEditNumber.ValueChanged -= OnQuickEditNumberChanged;
            }

            QuickEditNumbers.Clear(true);

            foreach (INumber number in numberList)
            {
                var quickEditNumber = ViewModelFactory.CreateQuickEditNumberViewModel(_nudgeEditorService, number);
                QuickEditNumbers.Add(quickEditNumber);
                // Each new item refreshes NumberOfChangesText whenever its value changes.
                quickEditNumber.ValueChanged += OnQuickEditNumberChanged;
            }

            // When the index is already 0, the setter raises nothing, which is why the next line
            // exists.
            SelectedQuickEditNumberIndex = 0;

            // An empty property name is the INotifyPropertyChanged signal that all properties
            // changed. It refreshes everything that depends on the new list, such as
            // IsQuickEditChooserVisible, MoreText and Title.
            OnPropertyChanged(string.Empty);
        }

        private void OnQuickEditNumberChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("NumberOfChangesText");
        }

        /// <summary>
        /// Returns a new default factory on every read. Because the property is virtual, a derived
        /// class can supply different item view models.
        /// </summary>
        public virtual INudgeEditorViewModelFactory ViewModelFactory
        {
            get { return new DefaultNudgeEditorViewModelFactory(); }
        }

        public object UserParameter { get; private set; }

        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        /// <value>The confirm command.</value>
        public ICommand ConfirmCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public ICommand CancelCommand { get; private set; }

        public int SelectedQuickEditNumberIndex
        {
            get
            {
                return _selectedQuickEditNumberIndex;
            }
            set
            {
                // An out-of-range index is ignored, but the three notifications still fire. For
                // example, with 3 items, setting 5 keeps the old index and bindings re-read it.
                // Title is included because it can fall back to the selected number's title.
                if (_selectedQuickEditNumberIndex != value)
                {
                    if (value >= 0 && value < QuickEditNumbers.Count)
                    {
                        _selectedQuickEditNumberIndex = value;
                    }

                    OnPropertyChanged("Title");
                    OnPropertyChanged("SelectedQuickEditNumber");
                    OnPropertyChanged("SelectedQuickEditNumberIndex");
                }
            }
        }

        public QuickEditNumberViewModel SelectedQuickEditNumber
        {
            get {
                // Returns null when the index is not inside the list, such as when the list is
                // still empty at index 0.
                if (_selectedQuickEditNumberIndex >= QuickEditNumbers.Count)
                {
                    return null;
                }

                return QuickEditNumbers[_selectedQuickEditNumberIndex];
            }
        }

        public bool IsQuickEditChooserVisible
        {
            // The chooser appears only when there are two or more numbers.
            get { return QuickEditNumbers.Count > 1; }
        }

        public ObservableCollection<QuickEditNumberViewModel> QuickEditNumbers { get; private set; }

        public bool IsQuickEditDropDownOpen
        {
            get
            {
                return _isQuickEditDropDownOpen;
            }
            set
            {
                if (value != _isQuickEditDropDownOpen)
                {
                    _isQuickEditDropDownOpen = value;
                    OnPropertyChanged("IsQuickEditDropDownOpen");
                }
            }
        }

        public string Title
        {
            get 
            {
                // An explicit title wins; otherwise the selected number's title is used, or an
                // empty string when nothing is selected.
                if (!string.IsNullOrEmpty(_title))
                {
                    return _title;
                }

                if (this.SelectedQuickEditNumber == null)
                {
                    return string.Empty;
                }

                return SelectedQuickEditNumber.Title;
            }
        }

        public string AcceptText
        {
            get
            {
                string text;
                // Each localized caption returns an empty string when there is no localization
                // manager or the key has no text.
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorAccept", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        public string CancelText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorCancel", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        public string NumberOfChangesText
        {
            get
            {
                // Counts the items whose HasChanged is true, reading each item every time the
                // property is read.
                int numberOfChanges = QuickEditNumbers.Sum(number => (number.HasChanged ? 1 : 0));

                string string1;
                // The singular text is used only for exactly one change; 0 and 2 both use the
                // plural text.
                if (numberOfChanges == 1)
                {
                    if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorChangesSingular", out string1))
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorChangesPlural", out string1))
                    {
                        return string.Empty;
                    }
                }

                // The localized text receives the count as argument {0}.
                return string.Format(string1, numberOfChanges);
            }
        }

        public string MoreText
        {
            get
            {
                string string1;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorMore", out string1))
                {
                    return string.Empty;
                }

                // Passes the number of items beyond one, so 4 numbers give 3.
                return string.Format(string1, checked(QuickEditNumbers.Count - 1));
            }
        }

        public string MaxText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorMax", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        public string DefaultText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorDefault", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        public string MinText
        {
            get
            {
                string text;
                if (_localizationManager == null || !_localizationManager.GetLocalizedText("SpectraNudgeEditorMin", out text))
                {
                    return string.Empty;
                }

                return text;
            }
        }

        private void OnConfirm()
        {
            // Leaves without touching the items, so values set through them are kept.
            LeaveContext(new NavigationTicket());
        }

        private void OnCancel()
        {
            // Every item goes back to its original value before the context is left.
            foreach (QuickEditNumberViewModel quickEditNumber in QuickEditNumbers)
            {
                quickEditNumber.RestoreOriginalValue();
            }

            LeaveContext(new NavigationTicket());
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            // Only the localized captions are re-raised; Title is not localized here.
            OnPropertyChanged("AcceptText");
            OnPropertyChanged("NumberOfChangesText");
            OnPropertyChanged("CancelText");
            OnPropertyChanged("MoreText");
            OnPropertyChanged("MaxText");
            OnPropertyChanged("DefaultText");
            OnPropertyChanged("MinText");
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return at once.
            if (_disposed)
            {
                return;
            }

            // The items and the collection are released only on explicit disposal.
            if (disposing)
            {
                foreach (QuickEditNumberViewModel quickEditNumber in QuickEditNumbers)
                {
                    quickEditNumber.ValueChanged -= OnQuickEditNumberChanged;
                }

                QuickEditNumbers.Clear(true);
                QuickEditNumbers.Dispose();
                // After disposal the collection is null, so the view model must not be used again.
                QuickEditNumbers = null;
            }

            // The culture subscription is removed whether or not disposing is true.
            _localizationManager.CultureChanged -= OnCultureChanged;

            base.Dispose(disposing);

            // The object is marked disposed only after the base cleanup returns.
            _disposed = true;
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Shows whatever view the view manager supplies, so Initialize must already have
            // stored one.
            ShowView(_viewManager.NudgeEditorView, navigationTicket);
        }

        /// <summary>
        /// Leaving needs no cleanup here; the items stay until the next Initialize or Dispose.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }
    }
}
